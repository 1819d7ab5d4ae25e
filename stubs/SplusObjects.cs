// Stand-in for the control system's SIMPL+ object library (Crestron.Logos.SplusObjects), which no
// registry serves: a user module's base class, signals and parameters, with only the members that the
// module calls, and Load, the sequence in which the control system's program starts a module.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Crestron.Logos.SplusObjects
{
    public enum CrestronStringEncoding { eEncodingASCII }

    public class SplusExecutionContext
    {
        public int SourceCodeLine;
    }

    public class SignalEventArgs : EventArgs
    {
    }

    public class InputChangeHandlerWrapper
    {
        readonly Func<object, object> m_Handler;

        public InputChangeHandlerWrapper( Func<object, object> handler, bool flag ) { m_Handler = handler; }

        internal static void CallAll( List<InputChangeHandlerWrapper> handlers )
        {
            foreach ( InputChangeHandlerWrapper wrapper in handlers )
                wrapper.m_Handler( new SignalEventArgs() );
        }
    }

    public class DigitalInput
    {
        public ushort Value;
        public readonly List<InputChangeHandlerWrapper> OnDigitalPush = new List<InputChangeHandlerWrapper>();

        public DigitalInput( uint index, SplusObject owner ) {}

        // The host drives the input; going from 0 to 1 calls each push handler.
        public void Drive( ushort value )
        {
            bool pushed = Value == 0 && value != 0;
            Value = value;
            if ( pushed )
                InputChangeHandlerWrapper.CallAll( OnDigitalPush );
        }
    }

    public class BufferInput
    {
        internal string m_Text = "";
        readonly int m_Size;
        public readonly List<InputChangeHandlerWrapper> OnSerialChange = new List<InputChangeHandlerWrapper>();

        public BufferInput( uint index, int size, SplusObject owner ) { m_Size = size; }

        // The host sends text to the input: it is collected up to the buffer's size, then each change
        // handler is called.
        public void Drive( string text )
        {
            m_Text = ( m_Text + text ).Substring( 0, Math.Min( m_Size, m_Text.Length + text.Length ) );
            InputChangeHandlerWrapper.CallAll( OnSerialChange );
        }

        public override string ToString() { return m_Text; }
    }

    public class StringOutput
    {
        readonly uint m_Index;
        readonly SplusObject m_Owner;

        public StringOutput( uint index, SplusObject owner ) { m_Index = index; m_Owner = owner; }

        public void UpdateValue( string value ) { m_Owner.OnStringOutput?.Invoke( m_Index, value ); }
    }

    public class CrestronString
    {
        internal string m_Text = "";

        public CrestronString( CrestronStringEncoding encoding, int size, SplusObject owner ) {}

        public void UpdateValue( string value ) { m_Text = value; }
    }

    public abstract class Parameter
    {
        internal abstract void Set( string value );
    }

    public class UShortParameter : Parameter
    {
        public ushort Value;

        public UShortParameter( uint index, SplusObject owner ) {}

        internal override void Set( string value ) { Value = ushort.Parse( value ); }
    }

    public class StringParameter : Parameter
    {
        string m_Text = "";

        public StringParameter( uint index, SplusObject owner ) {}

        internal override void Set( string value ) { m_Text = value; }

        public override string ToString() { return m_Text; }
    }

    public class SplusStructAttribute : Attribute
    {
        public SplusStructAttribute( int id, bool first, bool second ) {}
    }

    public class SplusStructureBase
    {
        public SplusStructureBase( SplusObject owner ) {}

        public void PopulateCustomAttributeList( bool flag ) {}
    }

    public abstract class SplusObject
    {
        readonly ManualResetEventSlim m_InitializationComplete = new ManualResetEventSlim();
        public readonly Dictionary<uint, DigitalInput> m_DigitalInputList = new Dictionary<uint, DigitalInput>();
        public readonly Dictionary<uint, BufferInput> m_StringInputList = new Dictionary<uint, BufferInput>();
        public readonly Dictionary<uint, StringOutput> m_StringOutputList = new Dictionary<uint, StringOutput>();
        protected readonly Dictionary<uint, Parameter> m_ParameterList = new Dictionary<uint, Parameter>();
        protected SplusStructureBase NVRAM;
        // The host sees each value sent on a string output, with the output's index, in order.
        public Action<uint, string> OnStringOutput;

        protected SplusObject( string InstanceName, string ReferenceID, CrestronStringEncoding nEncodingType ) {}

        public abstract object FunctionMain( object __obj__ );
        public abstract void LogosSplusInitialize();
        public abstract void LogosSimplSharpInitialize();

        // Loads the module as the control system's program does: its signals and parameters are made,
        // the parameter values set by index and initialization marked complete, then FunctionMain runs.
        public void Load( IDictionary<uint, string> parameterValues )
        {
            LogosSplusInitialize();
            foreach ( KeyValuePair<uint, string> parameter in parameterValues )
                m_ParameterList[parameter.Key].Set( parameter.Value );
            m_InitializationComplete.Set();
            FunctionMain( null );
        }

        protected SplusExecutionContext SplusThreadStartCode( SignalEventArgs args ) { return new SplusExecutionContext(); }
        protected SplusExecutionContext SplusFunctionMainStartCode() { return new SplusExecutionContext(); }
        protected void ObjectCatchHandler( Exception e ) { Console.Error.WriteLine( e ); }
        protected void ObjectFinallyHandler() {}
        protected void ObjectFinallyHandler( SignalEventArgs args ) {}
        protected void WaitForInitializationComplete() { m_InitializationComplete.Wait(); }

        // Formats as String.Format does, a parameter or a buffer standing for its text, and sends the
        // result on the output.
        protected void MakeString( StringOutput output, string format, params object[] values ) { output.UpdateValue( string.Format( format, values ) ); }
    }
}
