namespace Zenledor.OnlineDevices
{
    // Показывает основную информацию о состоянии устройства в памяти сенсора движения
    // Выводятся количество доступных записей, количество доступных слотов для новых записей и количество полезной памяти,
    // потребляемой этими записями.
    // Формат данных
    //   UINT32 (   DWORD Status;
    //              DWORD TotalSlots;
    //              DWORD AvailableSlots;
    //              DWORD MemoryUsed;  ) dww
    //
    // dw[0] = Status;
    // dw[1] = TotalSlots;  - всего записей
    // dw[2] = AvailableSlots; - доступно
    // dw[3] = MemoryUsed;
    internal class OperationDeviceMemoryInfo : OperationBaseTcp
    {
        #region Constructor
        public OperationDeviceMemoryInfo(IEthernetDriver portAccessObject, int langID)
            : base(portAccessObject, langID)
        {
        }
        #endregion
        #region Overridden Methods
      
        protected override void OnInitialize(IAstdDevConverter pIAstdDevConverter, object varParams)
        {
            base.OnInitialize(pIAstdDevConverter, varParams);          
            }

        protected override void StartOperation()
        {
             CTD_1410Lib.MvStatus rc = 0;
            CTD_1410Lib.SFsState Data = new CTD_1410Lib.SFsState();
            // This calls the static socket API directly, not through m_TcpDriver.
            rc = CTD_1410Lib.MV03MSock.MV_GetFsState(ref Data);
            // The call's return code replaces the Status field, so callers read success or failure
            // from Data.Status.
            Data.Status =(uint)rc;

            SetDataObject(Data);            
        }

        #endregion
    }
}
