namespace Zenledor.VDEAppControllers
{
    /// <summary>
    /// This interface is used to define real time visualization
    /// </summary>
    internal interface IRealTimeVisualizer
    {
        /// <summary>
        /// Waits for the show main visualization to end. 
        /// </summary>
        void WaitForShowVisualizer();
        /// <summary>
        /// Closes the visualization that WaitForShowVisualizer waits on.
        /// </summary>
        void CloseVisualizer();
    }
}
