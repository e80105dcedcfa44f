namespace Zenledor.DeviceTrendView
{
    /// <summary>
    /// The device trend view object: its property groups, data and storage.
    /// </summary>
    public interface IDeviceTrendViewObject
    {
        IDtvo_Init Init { get; }
        IDtvo_Algorithm Algorithm { get; }
        IDtvo_Configuration Configuration { get; }
        IDtvo_ViewProp ViewProp { get; }
        IDtvo_UserProp UserProp { get; }
        IDtvo_PropStorage PropStorage { get; }
        IDtvo_Data Data { get; }
        IDtvo_DataState DataState { get; }

        void ShutDown();
    }
}
