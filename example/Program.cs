// Stands in for the control system's program: loads the module with the parameters given on the
// command line, drives its inputs from the lines read and prints each value sent on its outputs.
using System;
using System.Collections.Generic;
using Crestron.Logos.SplusObjects;
using UserModule_SOLBELIA;

if ( args.Length != 5 )
{
    Console.Error.WriteLine( "usage: dotnet run --project example -- ZONE BAUDRATE DATABITS PARITY STOPBITS" );
    return 1;
}
var module = new UserModuleClass_SOLBELIA( "S-1", "1", CrestronStringEncoding.eEncodingASCII );
string[] outputNames = { "RX$", "TO_SWT_MOD$" };
module.OnStringOutput = ( index, value ) => Console.WriteLine( outputNames[index] + " " + value.Replace( "\r", "\\r" ).Replace( "\n", "\\n" ) );
var parameters = new Dictionary<uint, string>();
for ( uint i = 0; i < 5; i++ )
    parameters.Add( 11 + i, args[i] );
module.Load( parameters );

string line;
while ( ( line = Console.ReadLine() ) != null )
{
    string[] words = line.Split( ' ', 2 );
    string text = words.Length > 1 ? words[1].Replace( "\\r", "\r" ).Replace( "\\n", "\n" ) : "";
    if ( words[0] == "ENABLE" && ( text == "0" || text == "1" ) )
        module.m_DigitalInputList[0].Drive( ushort.Parse( text ) );
    else if ( words[0] == "TX$" )
        module.m_StringInputList[0].Drive( text );
    else if ( words[0] == "FM_SWT_MOD$" )
        module.m_StringInputList[1].Drive( text );
    else
        Console.Error.WriteLine( "usage: ENABLE 1 | ENABLE 0 | TX$ <text> | FM_SWT_MOD$ <text>" );
}
return 0;
