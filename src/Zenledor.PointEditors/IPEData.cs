/*
 * Declares the contracts an editor offers its host. Channel or parameter data goes in with SetData
 * and comes back with GetData, and configuration travels as an XML string. Three handler
 * properties carry exception, data-changed and formula-edit notifications out.
 */
namespace Zenledor.PointEditors
{
        //--------------------------------------------------------------> I<Name>
        
        public interface IPEDataChannels
        {
            void SetData(PEChannelsDO channelsDO); //<= PECA
            PEChannelsDO GetData();                //=> PECA
        } //IPEDataChannels

        public interface IPEDataParameters
        {
            void SetData(PEParametersDO parametersDO);  //<= PEPA
            PEParametersDO GetData();                   //=> PEPA 
        } //IPEDataParameters

        public interface IPEEvents
        {
            /// <summary>
            /// The handlers are get/set properties rather than C# events, so a caller assigns one
            /// handler and can read it back.
            /// </summary>
            PEExceptionHandler UnhandledExceptionEvent { get; set; }
            PEDataChangedHandler DataChangedEvent { get; set; }
            PEEditFormulaEventHandler EditFormulaEvent { get; set; }
        } //IPEEvents

        public interface IPEConfig
        {
            void SetConfig(string ConfigXML);
            string GetConfig();
        } //IPEConfig
}
