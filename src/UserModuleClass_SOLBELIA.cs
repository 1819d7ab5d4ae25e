/*
 * Bridges a serial device behind a switcher module. Text arriving on TX$ is wrapped as an
 * RS232zone command for the configured zone and sent on TO_SWT_MOD$. Replies arriving on
 * FM_SWT_MOD$ are unwrapped from their brackets and sent on RX$. At start-up, and again on each
 * ENABLE push, the BAUDRATE, DATABITS, PARITY and STOPBITS parameters are sent as an RS232para
 * command. LogosSplusInitialize creates every input, output, parameter and working string the
 * three handlers use and ties the handlers to their inputs. While ENABLE is low, both input
 * buffers are emptied instead of being handled.
 */
using System;
using System.Collections.Generic;
using Crestron.Logos.SplusObjects;
using Crestron.Logos.SplusLibrary;
using Crestron.SimplSharp;

namespace UserModule_SOLBELIA
{
    public class UserModuleClass_SOLBELIA : SplusObject
    {
        /// <summary>
        /// This field is static, so one lock object is shared by every instance of the module.
        /// </summary>
        static CCriticalSection g_criticalSection = new CCriticalSection();
        
        
        
        /// <summary>
        /// These are slot numbers: inputs and outputs each count from zero, parameters count from
        /// 10, and LogosSplusInitialize registers each object in its list under its number.
        /// </summary>
        const uint ENABLE__DigitalInput__ = 0;
        const uint TX__DOLLAR____AnalogSerialInput__ = 0;
        const uint FM_SWT_MOD___DOLLAR____AnalogSerialInput__ = 1;
        const uint RX__DOLLAR____AnalogSerialOutput__ = 0;
        const uint TO_SWT_MOD___DOLLAR____AnalogSerialOutput__ = 1;
        const uint RXWINDOW__Parameter__ = 10;
        const uint ZONE__Parameter__ = 11;
        const uint BAUDRATE__Parameter__ = 12;
        const uint DATABITS__Parameter__ = 13;
        const uint PARITY__Parameter__ = 14;
        const uint STOPBITS__Parameter__ = 15;
        
        DigitalInput ENABLE;
        BufferInput TX__DOLLAR__;
        BufferInput FM_SWT_MOD___DOLLAR__;
        StringOutput RX__DOLLAR__;
        StringOutput TO_SWT_MOD___DOLLAR__;
        UShortParameter RXWINDOW;
        UShortParameter ZONE;
        StringParameter BAUDRATE;
        StringParameter DATABITS;
        StringParameter PARITY;
        StringParameter STOPBITS;
        /// <summary>
        /// These working strings are created in LogosSplusInitialize; SJUNK$ receives the text cut
        /// away in front of and after each reply's payload.
        /// </summary>
        CrestronString SLAST__DOLLAR__;
        CrestronString SRXHEAD__DOLLAR__;
        CrestronString SJUNK__DOLLAR__;
        /// <summary>
        /// This holds the payload length of the reply being cut from FM_SWT_MOD$; as a field it
        /// keeps its last value between changes.
        /// </summary>
        ushort NLEN = 0;
        SplusNVRAM _SplusNVRAM = null;
            
        /// <summary>
        /// Restarts the link by dropping pending text in both buffers, so a half-received reply or
        /// unsent command from before the push is never handled later. It then sends the port
        /// settings again, in the same form FunctionMain sends at start-up.
        /// </summary>
        object ENABLE_OnPush_0 ( Object __EventInfo__ )
        { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                
                __context__.SourceCodeLine = 75;
                Functions.ClearBuffer ( TX__DOLLAR__ ) ; 
                __context__.SourceCodeLine = 76;
                Functions.ClearBuffer ( FM_SWT_MOD___DOLLAR__ ) ; 
                __context__.SourceCodeLine = 77;
                // For example, zone 3 with parameters "9600", "8", "N" and "1" gives
                // "RS232para3[9600,8,N,1]" followed by a carriage return. ZONE is cast to short,
                // so a value above 32767 prints as a negative number.
                MakeString ( TO_SWT_MOD___DOLLAR__ , "RS232para{0:d}[{1},{2},{3},{4}]\u000D" , (short)( ZONE  .Value ) , BAUDRATE , DATABITS , PARITY , STOPBITS ) ; 
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __SignalEventArg__ ); }
            return this;
            
        }
        
    /// <summary>
    /// Runs on each change of FM_SWT_MOD$ and cuts every complete bracketed reply out of the
    /// buffer, one per loop pass.
    /// </summary>
    object FM_SWT_MOD___DOLLAR___OnChange_1 ( Object __EventInfo__ )
    
        { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                
                __context__.SourceCodeLine = 83;
                // ENABLE is checked on each change, so nothing received while it is low is kept
                // for later.
                if ( Functions.TestForTrue  ( ( ENABLE  .Value)  ) ) 
                    {
                    __context__.SourceCodeLine = 85;
                    // Each reply is handled once its "]" has arrived. Text without one is held
                    // for the next change, so a reply split across two changes is put together.
                    while ( Functions.TestForTrue  ( ( Functions.Find( "]" , FM_SWT_MOD___DOLLAR__ ))  ) ) 
                        {
                        __context__.SourceCodeLine = 87;
                        SJUNK__DOLLAR__  .UpdateValue ( Functions.Remove ( "[" , FM_SWT_MOD___DOLLAR__ )  ) ; 
                        __context__.SourceCodeLine = 88;
                        // The length is measured after the header is removed, so it counts only
                        // the payload in front of the "]".
                        NLEN = (ushort) ( Functions.Find( "]" , FM_SWT_MOD___DOLLAR__ ) - 1 ) ; 
                        __context__.SourceCodeLine = 89;
                        // Sends the payload. Example: "[HELLO]\r\n" leaves "HELLO]\r\n", length 5,
                        // and RX$ gets "HELLO".
                        RX__DOLLAR__  .UpdateValue ( Functions.Remove ( NLEN , FM_SWT_MOD___DOLLAR__ )  ) ; 
                        __context__.SourceCodeLine = 90;
                        // Removes only the "]", so the replies behind it are handled in turn; the
                        // bytes after it go with the next reply's header.
                        SJUNK__DOLLAR__  .UpdateValue ( Functions.Remove ( "]" , FM_SWT_MOD___DOLLAR__ )  ) ; 
                        }
                    
                    }
                
                else 
                    {
                    __context__.SourceCodeLine = 96;
                    // Dropping the text here also means a reply begun while disabled is never
                    // joined to text that arrives after ENABLE goes high.
                    Functions.ClearBuffer ( FM_SWT_MOD___DOLLAR__ ) ; 
                    }
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __SignalEventArg__ ); }
            return this;
            
        }
        
    /// <summary>
    /// Wraps whatever has collected in TX$ as a single RS232zone command for the configured zone.
    /// </summary>
    object TX__DOLLAR___OnChange_2 ( Object __EventInfo__ )
    
        { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                // SERIAL CHANGE --> TX$ 
                
                __context__.SourceCodeLine = 101;
                if ( Functions.TestForTrue  ( ( ENABLE  .Value)  ) ) 
                    {
                    __context__.SourceCodeLine = 103;
                    // For example, zone 2 with TX$ holding "PWR ON" gives "RS232zone2[PWR ON]"
                    // followed by a carriage return. The whole buffer goes into one command,
                    // including any brackets it holds.
                    MakeString ( TO_SWT_MOD___DOLLAR__ , "RS232zone{0:d}[{1}]\u000D" , (short)( ZONE  .Value ) , TX__DOLLAR__ ) ; 
                    __context__.SourceCodeLine = 104;
                    // TX$ is a buffer input that collects incoming text, so without this clear the
                    // next change would send the old text again in front of the new.
                    Functions.ClearBuffer ( TX__DOLLAR__ ) ; 
                    }
                
                else 
                    {
                    __context__.SourceCodeLine = 107;
                    // Text arriving while disabled is thrown away rather than sent once ENABLE
                    // goes high.
                    Functions.ClearBuffer ( TX__DOLLAR__ ) ; 
                    }
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __SignalEventArg__ ); }
            return this;
            
        }
        
    /// <summary>
    /// This is the start-up entry. It waits for initialization to finish, then sends the port
    /// settings once, in the same form as ENABLE_OnPush_0.
    /// </summary>
    public override object FunctionMain (  object __obj__ ) 
        { 
        try 
            {
            SplusExecutionContext __context__ = SplusFunctionMainStartCode();
            
            __context__.SourceCodeLine = 113;
            WaitForInitializationComplete ( ) ; 
            __context__.SourceCodeLine = 114;
            MakeString ( TO_SWT_MOD___DOLLAR__ , "RS232para{0:d}[{1},{2},{3},{4}]\u000D" , (short)( ZONE  .Value ) , BAUDRATE , DATABITS , PARITY , STOPBITS ) ; 
            
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(); }
        return __obj__;
        }
        
        
        
        /// <summary>
        /// Builds every object the handlers and FunctionMain use. Both buffer inputs hold up to 256
        /// characters, and the working strings hold 256 or 11.
        /// </summary>
        public override void LogosSplusInitialize()
        {
            _SplusNVRAM = new SplusNVRAM(this);
            
            SLAST__DOLLAR__  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 256, this );
            SRXHEAD__DOLLAR__  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 11, this );
            SJUNK__DOLLAR__  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 256, this );
            
            ENABLE = new DigitalInput( ENABLE__DigitalInput__, this );
            m_DigitalInputList.Add( ENABLE__DigitalInput__, ENABLE );
            
            RX__DOLLAR__ = new StringOutput( RX__DOLLAR____AnalogSerialOutput__, this );
            m_StringOutputList.Add( RX__DOLLAR____AnalogSerialOutput__, RX__DOLLAR__ );
            
            TO_SWT_MOD___DOLLAR__ = new StringOutput( TO_SWT_MOD___DOLLAR____AnalogSerialOutput__, this );
            m_StringOutputList.Add( TO_SWT_MOD___DOLLAR____AnalogSerialOutput__, TO_SWT_MOD___DOLLAR__ );
            
            TX__DOLLAR__ = new BufferInput( TX__DOLLAR____AnalogSerialInput__, 256, this );
            m_StringInputList.Add( TX__DOLLAR____AnalogSerialInput__, TX__DOLLAR__ );
            
            FM_SWT_MOD___DOLLAR__ = new BufferInput( FM_SWT_MOD___DOLLAR____AnalogSerialInput__, 256, this );
            m_StringInputList.Add( FM_SWT_MOD___DOLLAR____AnalogSerialInput__, FM_SWT_MOD___DOLLAR__ );
            
            RXWINDOW = new UShortParameter( RXWINDOW__Parameter__, this );
            m_ParameterList.Add( RXWINDOW__Parameter__, RXWINDOW );
            
            ZONE = new UShortParameter( ZONE__Parameter__, this );
            m_ParameterList.Add( ZONE__Parameter__, ZONE );
            
            BAUDRATE = new StringParameter( BAUDRATE__Parameter__, this );
            m_ParameterList.Add( BAUDRATE__Parameter__, BAUDRATE );
            
            DATABITS = new StringParameter( DATABITS__Parameter__, this );
            m_ParameterList.Add( DATABITS__Parameter__, DATABITS );
            
            PARITY = new StringParameter( PARITY__Parameter__, this );
            m_ParameterList.Add( PARITY__Parameter__, PARITY );
            
            STOPBITS = new StringParameter( STOPBITS__Parameter__, this );
            m_ParameterList.Add( STOPBITS__Parameter__, STOPBITS );
            
            
            // The ENABLE handler is tied to the push of ENABLE only, not to its release; the two
            // serial handlers run on each change of their inputs.
            ENABLE.OnDigitalPush.Add( new InputChangeHandlerWrapper( ENABLE_OnPush_0, false ) );
            FM_SWT_MOD___DOLLAR__.OnSerialChange.Add( new InputChangeHandlerWrapper( FM_SWT_MOD___DOLLAR___OnChange_1, true ) );
            TX__DOLLAR__.OnSerialChange.Add( new InputChangeHandlerWrapper( TX__DOLLAR___OnChange_2, true ) );
            _SplusNVRAM.PopulateCustomAttributeList( true );
            
            NVRAM = _SplusNVRAM;
            
        }
        
        public override void LogosSimplSharpInitialize()
        {
            
			
            
        }
        
        public UserModuleClass_SOLBELIA ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}
        
        /// <summary>
        /// This is an empty structure for non-volatile values; it declares no fields.
        /// </summary>
        [SplusStructAttribute(-1, true, false)]
        public class SplusNVRAM : SplusStructureBase
        {
        
            public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
            
            
            
        }
        
        /// <summary>
        /// Wraps CEvent so that each result comes back as 1 for true and 0 for false.
        /// </summary>
        public class __CEvent__ : CEvent
        {
            public __CEvent__() {}
            public void Close() { base.Close(); }
            public int Reset() { return base.Reset() ? 1 : 0; }
            public int Set() { return base.Set() ? 1 : 0; }
            public int Wait( int timeOutInMs ) { return base.Wait( timeOutInMs ) ? 1 : 0; }
        }
            /// <summary>
            /// Wraps CMutex in the same form; WaitForMutex returns 1 when the wait succeeds and 0
            /// otherwise.
            /// </summary>
            public class __CMutex__ : CMutex
        {
            public __CMutex__() {}
            public void Close() { base.Close(); }
            public void ReleaseMutex() { base.ReleaseMutex(); }
            public int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
        }
         /// <summary>
         /// Returns 1 when obj is null and 0 otherwise.
         /// </summary>
         public int IsNull( object obj ){ return (obj == null) ? 1 : 0; }
    }
    
    
}
