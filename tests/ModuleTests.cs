/*
 * Checks the module through the stub host: each test loads it with zone 3 at 9600 8N1, drives its
 * ENABLE, TX$ and FM_SWT_MOD$ inputs, then compares what reached TO_SWT_MOD$ (output 1) and RX$
 * (output 0), in order.
 */
using System.Collections.Generic;
using Crestron.Logos.SplusObjects;
using UserModule_SOLBELIA;
using Xunit;

public class ModuleTests
{
    /// <summary>
    /// Expected line on output 1 for the parameters Load sets, sent at start-up and again on each
    /// ENABLE push.
    /// </summary>
    const string Settings = "RS232para3[9600,8,N,1]\r";

    // Loads the module as the control system does, with zone 3 at 9600 8N1; sent[index] lists what
    // each string output sent, in order.
    static UserModuleClass_SOLBELIA Load( out Dictionary<uint, List<string>> sent )
    {
        var module = new UserModuleClass_SOLBELIA( "S-1", "1", CrestronStringEncoding.eEncodingASCII );
        var outputs = sent = new Dictionary<uint, List<string>> { { 0, new List<string>() }, { 1, new List<string>() } };
        module.OnStringOutput = ( index, value ) => outputs[index].Add( value );
        // Keys 11 to 15 carry zone, baud rate, data bits, parity and stop bits, as in the example
        // program's usage.
        module.Load( new Dictionary<uint, string> { { 11, "3" }, { 12, "9600" }, { 13, "8" }, { 14, "N" }, { 15, "1" } } );
        return module;
    }

    [Fact]
    public void StartUpSendsTheSettingsWithEnableLow()
    {
        Load( out var sent );
        Assert.Equal( new[] { Settings }, sent[1] );
    }

    [Fact]
    public void EnablePushSendsTheSettingsAgain()
    {
        var module = Load( out var sent );
        module.m_DigitalInputList[0].Drive( 1 );
        Assert.Equal( new[] { Settings, Settings }, sent[1] );
    }

    [Fact]
    public void TxIsWrappedForTheZoneOnlyWhileEnabled()
    {
        var module = Load( out var sent );
        // Sent before ENABLE goes high, so no wrapped OFF is expected.
        module.m_StringInputList[0].Drive( "OFF" );
        module.m_DigitalInputList[0].Drive( 1 );
        module.m_StringInputList[0].Drive( "PWR" );
        Assert.Equal( new[] { Settings, Settings, "RS232zone3[PWR]\r" }, sent[1] );
    }

    [Fact]
    public void RepliesAreUnwrappedOntoRxOnlyWhileEnabled()
    {
        var module = Load( out var sent );
        // Arrives before ENABLE is pushed and never appears on RX$, even once enabled.
        module.m_StringInputList[1].Drive( "RS232zone3[EARLY]\r\n" );
        module.m_DigitalInputList[0].Drive( 1 );
        // Split across two drives, this reply still yields a single HELLO.
        module.m_StringInputList[1].Drive( "RS232zone3[HEL" );
        module.m_StringInputList[1].Drive( "LO]\r\n" );
        // Two replies in one drive give two RX$ values, in order.
        module.m_StringInputList[1].Drive( "RS232zone3[A]\r\nRS232zone3[B]\r\n" );
        Assert.Equal( new[] { "HELLO", "A", "B" }, sent[0] );
    }
}
