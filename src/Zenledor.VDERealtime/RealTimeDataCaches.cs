/*
 * Keeps per-machine real-time caches fed by express-diagnostics (ED) packets: family metadata with
 * renumbered parameter keys and band-to-phase chains, a rolling ED value history per parameter,
 * and accumulated trend series for the session. ParamsEDChanged is the entry point: it drops
 * packets outside the Running regime, binds phase order numbers once the chains match a packet,
 * adds an ED layer and, when the update period has passed, pulls new trend data. Both repositories
 * take their keys from the same FamilyMetaDataCache, whose lazy build rewrites each parameter's
 * DIdentifier into an OrderedExtendedDataIdentifierDO, so that build must run before either
 * repository refreshes. Readers get results through events raised only for the family chosen by
 * GetCurrentTrendsFamilyDOFor, and through query methods that take the repository lock.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using VDECommonInterface = Zenledor.VDEConnectivity;
using VDEHModelInterface = Zenledor.VDEHModel;



namespace Zenledor.VDERealtime
{

   public class RealTimeDataCaches
   {
      /// <summary>
      /// Lower clamp for RTWelnozaTrendsUpdatePeriodInSec; a smaller value set through the property
      /// becomes 5 seconds.
      /// </summary>
      private const double MIN_WELNOZA_TRENDS_UPDATE_PERIOD_IN_SEC = 5.0;     // минимальный период обновления трендов, с
      /// <summary>
      /// Local time of the last trend pull in ParamsEDChanged; it stays MinValue until the first
      /// pull, so the first Running packet always pulls, and ResetTime leaves it alone.
      /// </summary>
      private DateTime m_TimeOfLastUpdate;
      /// <summary>
      /// Seconds required between trend pulls; 60 by default, and never below the 5 s clamp when
      /// set through the property.
      /// </summary>
      private double m_UpdatePeriodInSec;

      #region === Соединение трендов и параметров ED ===
      /// <summary>
      /// Сложный ключ для параметров ED, ключ уникален при степени вложенности токов Family.
      /// </summary>
      public class OrderedExtendedDataIdentifierDO : VDECommonInterface.ExtendedDataIdentifierDO, IComparable<OrderedExtendedDataIdentifierDO>, IEquatable<OrderedExtendedDataIdentifierDO>
      {
         /// <summary>
         /// Position given by _RefreshData's numbering; it breaks ties in CompareTo and Equals and
         /// becomes TrendTag in visual data, so two identifiers equal in the base but with
         /// different OrderID are distinct keys.
         /// </summary>
         public long OrderID { get; private set; }

         /// <summary>
         /// Families that contain this parameter; _RefreshData appends each further family holding
         /// an equal base identifier, so a parameter shared by two families has one key listing
         /// both IDs.
         /// </summary>
         public List<Guid> FamilyIDs { get; private set; }


         /// <summary>
         /// An empty family Guid is rejected with ArgumentNullException.
         /// </summary>
         public OrderedExtendedDataIdentifierDO(long orderID, Guid familyID)
         {
            if (familyID.Equals(Guid.Empty)) throw new ArgumentNullException("Ключ семейства, в который входит данный параметр, не может быть null.");

            this.OrderID = orderID;
            this.FamilyIDs = new List<Guid>(1);
            this.FamilyIDs.Add(familyID);
         }


         /// <summary>
         /// Runs the two-argument constructor first, then copies by reflection every public
         /// property of ExtendedDataIdentifierDO from protoType; OrderID and FamilyIDs are declared
         /// on this subclass, so they are not in that list and keep the values just set.
         /// </summary>
         public OrderedExtendedDataIdentifierDO(long orderID, Guid familyID, VDECommonInterface.ExtendedDataIdentifierDO protoType)
            : this(orderID, familyID)
         {
            PropertyInfo[] mPIArray = typeof(VDECommonInterface.ExtendedDataIdentifierDO).GetProperties();
            foreach (var pI in mPIArray)
            {
               pI.SetValue(this, pI.GetValue(protoType, null), null);
            }
         }
         // ========================================

         #region === IComparable<OrderedExtendedDataIdentifierDO> Members ===

         public int CompareTo(OrderedExtendedDataIdentifierDO other)
         {
            // Orders by the base identifier first; OrderID only separates identifiers the base
            // ranks as equal.
            int result = base.CompareTo(other);

            if (!result.Equals(0)) return result;

            return this.OrderID.CompareTo(other.OrderID);
         }

         #endregion
         // ========================================

         #region === IEquatable<OrderedExtendedDataIdentifierDO> Members ===

         public bool Equals(OrderedExtendedDataIdentifierDO other)
         {
            // Base equality must hold first; then OrderID must match too, which is the equality a
            // dictionary keyed by this type uses.
            bool result = base.Equals(other);

            if (!result) return result;

            return this.OrderID.Equals(other.OrderID);
         }

         #endregion
         // ========================================
      }
      #endregion

      // ========================================




      #region === Кэши таблиц ===
      /// <summary>
      /// Кэш таблиц с активными текстовыми метаданными по трендам для всех агрегатов.
      /// </summary>
      public class FamilyMetaDataCache
      {
         #region === Структура для построения цепочек из фаз ===
         /// <summary>
         /// Структура для построения деревьев фаз (цепочек фаз) из списка параметров семейства.
         /// </summary>
         internal class TreeNodeTrendParamBaseDO : IEquatable<TreeNodeTrendParamBaseDO>
         {
            /// <summary>
            /// Wrapped trend parameter; its DIdentifier.ParameterId is the node's identity for
            /// Equals and Identifier.
            /// </summary>
            private readonly VDECommonInterface.TrendParamBaseDO m_ParameterDO;

            /// <summary>
            /// Phase parameters linked to this band node; the FamilyMetaData build adds at most one
            /// per node.
            /// </summary>
            private readonly List<TreeNodeTrendParamBaseDO> m_Childs;

            public TreeNodeTrendParamBaseDO(VDECommonInterface.TrendParamBaseDO parameterProperty)
            {
               if (parameterProperty == null) throw new ArgumentNullException("TreeNodeParameterProperty: parameterProperty не может быть null.");
               m_ParameterDO = parameterProperty;
               m_Childs = new List<TreeNodeTrendParamBaseDO>();
            }

            public VDECommonInterface.TrendParamBaseDO ParameterDO
            {
               get { return m_ParameterDO; }
            }

            public Guid Identifier
            {
               get { return m_ParameterDO.DIdentifier.ParameterId; }
            }

            public List<TreeNodeTrendParamBaseDO> Childs
            {
               get { return m_Childs; }
            }

            public TreeNodeTrendParamBaseDO Parent { get; set; }

            #region === IEquatable<TreeNodeTrendParamBaseDO> Members ===

            /// <summary>
            /// Nodes are equal when their parameters share a ParameterId; channel and other fields
            /// are not compared.
            /// </summary>
            public bool Equals(TreeNodeTrendParamBaseDO other)
            {
               return m_ParameterDO.DIdentifier.ParameterId.Equals(other.m_ParameterDO.DIdentifier.ParameterId);
            }

            #endregion
         }
         // ========================================
         #endregion




         private readonly RTMachineNode m_RTMachineNode;

         /// <summary>
         /// Families by FamilyId, null until the FamilyMetaData getter builds them;
         /// ClearFamilyMetaData sets it back to null to force a rebuild.
         /// </summary>
         private Dictionary<Guid, VDECommonInterface.TrendsFamilyDO> m_FamilyMetaData;
         /// <summary>
         /// Family last chosen by GetCurrentTrendsFamilyDOFor; while it is null both repositories
         /// skip their events and GetDataToVisualizate returns null.
         /// </summary>
         private VDECommonInterface.TrendsFamilyDO m_CurrentTrendsFamilyDO;

         /// <summary>
         /// Band nodes with their phase children, built in the same pass as m_FamilyMetaData from
         /// the family whose FamilyId is empty.
         /// </summary>
         private List<TreeNodeTrendParamBaseDO> m_ParameterPhaseChains;


         /// <summary>
         /// Only stores the node; metadata is fetched later, on the first FamilyMetaData access.
         /// </summary>
         internal FamilyMetaDataCache(RTMachineNode rtMachineNode)
         {
            if (rtMachineNode == null) throw new ArgumentNullException("FamilyMetaDataCache: Ссылка на узел агрегата не может быть null.");

            m_RTMachineNode = rtMachineNode;

            m_FamilyMetaData = null;

            m_CurrentTrendsFamilyDO = null;

            m_ParameterPhaseChains = null;
            IsPhaseDataChained = false;
         }


         /// <summary>
         /// Built lazily on first access: each family from the machine node with a non-empty
         /// FamilyId is stored under that ID, while the family with an empty FamilyId (the Bands)
         /// is not stored but mined for phase chains. Dictionary.Add throws if two families share
         /// an ID. After the loop _RefreshData replaces every stored parameter's DIdentifier with
         /// an ordered key, and the casts to OrderedExtendedDataIdentifierDO in the repositories
         /// depend on that.
         /// </summary>
         public Dictionary<Guid, VDECommonInterface.TrendsFamilyDO> FamilyMetaData
         {
            get
            {
               if (null == m_FamilyMetaData)
               {
                  // Assigned before _RefreshData runs, so _RefreshData's own read of
                  // FamilyMetaData finds a non-null field and returns it instead of building
                  // again.
                  m_FamilyMetaData = new Dictionary<Guid, VDECommonInterface.TrendsFamilyDO>();
                  m_ParameterPhaseChains = new List<TreeNodeTrendParamBaseDO>();

                  TreeNodeTrendParamBaseDO mTNTPBDO;

                  foreach (var FamilyMetaDataFromRTMachineNode in m_RTMachineNode.GetFamilyMetaDataFor(((VDEHModelInterface.StructNode)m_RTMachineNode.MachineNode).Identifier))
                  {
                     Guid mFamilyID = FamilyMetaDataFromRTMachineNode.FamilyId;

                     // Если это НЕ Bands, то добавляется семейство.
                     if (!mFamilyID.Equals(Guid.Empty))
                     {
                        m_FamilyMetaData.Add(FamilyMetaDataFromRTMachineNode.FamilyId, FamilyMetaDataFromRTMachineNode);
                     }

                     #region Если это Bands, то ищет цепочки из параметров SINGLE, DOUBLE и PHASE.
                     else
                     {
                        foreach (var mTPBDOfromFMD in FamilyMetaDataFromRTMachineNode.Parameters)
                        {
                           if (mTPBDOfromFMD.ParamProps is DomainObjects.RelBandProperties)
                           {
                              // Every band parameter becomes a chain root, whether or not a phase
                              // child is found for it.
                              mTNTPBDO = new TreeNodeTrendParamBaseDO(mTPBDOfromFMD);  // Это узел дерева параметров, потенциальный родитель параметров PHASE.

                              // В полученном семействе надо найти параметры с типом ValueTypes.Phase и назначить этим параметрам узел.
                              foreach (var mTPBDOfFmdObj in FamilyMetaDataFromRTMachineNode.Parameters)
                              {
                                 // A phase child must have the Phase value type, a ParentGuid
                                 // equal to the band's ParameterId and the same ChannelId; the
                                 // first such parameter is linked and the break ends the search
                                 // for this band.
                                 if (mTPBDOfFmdObj.ParamProps.ParameterValueType == DomainObjects.ValueTypes.Phase)
                                 {
                                    if (mTPBDOfFmdObj.ParamProps.ParentGuid.Equals(mTNTPBDO.Identifier))
                                    {
                                       if (mTPBDOfFmdObj.DIdentifier.ChannelId.Equals(mTNTPBDO.ParameterDO.DIdentifier.ChannelId))
                                       {
                                          mTNTPBDO.Childs.Add(new TreeNodeTrendParamBaseDO(mTPBDOfFmdObj));
                                          break;
                                       }
                                    }
                                 }
                              }

                              m_ParameterPhaseChains.Add(mTNTPBDO);
                           }
                        }
                        // Fresh chains have not been bound to ED data, so ChainPhasesByED has to
                        // run again.
                        IsPhaseDataChained = false;
                     }
                     #endregion
                  }


                  _RefreshData();      // => OrderedExtendedDataIdentifierDO
               }

               return m_FamilyMetaData;
            }
         }


         internal VDECommonInterface.TrendsFamilyDO CurrentTrendsFamilyDO
         {
            get { return m_CurrentTrendsFamilyDO; }
         }


         internal List<TreeNodeTrendParamBaseDO> ParameterPhaseChains
         {
            // Reading FamilyMetaData forces the lazy build; the getter always returns a
            // dictionary, so the null test never succeeds and the read matters for its side
            // effect. After ClearParameterPhaseChains alone this returns null until
            // ClearFamilyMetaData leads to a rebuild.
            get { return this.FamilyMetaData == null ? null : m_ParameterPhaseChains; }
         }


         /// <summary>
         /// Set once ChainPhasesByED has bound the chains to an ED packet; ParamsEDChanged keeps
         /// retrying the binding while it is false.
         /// </summary>
         internal bool IsPhaseDataChained { get; set; }


         /// <summary>
         /// Drops only the dictionary; the next FamilyMetaData access fetches families again,
         /// rebuilds the chains and renumbers parameters, while the repositories keep their old
         /// keys until their Reset.
         /// </summary>
         public void ClearFamilyMetaData()
         {
            m_FamilyMetaData = null;
         }


         /// <summary>
         /// Drops the chains and the binding flag without touching the families.
         /// </summary>
         public void ClearParameterPhaseChains()
         {
            m_ParameterPhaseChains = null;
            IsPhaseDataChained = false;
         }


         /// <summary>
         /// Triggers the lazy build on the first call.
         /// </summary>
         public bool ContainsFamilyMetadataFor(Guid familyID)
         {
            return this.FamilyMetaData.ContainsKey(familyID);
         }


         /// <summary>
         /// Also sets the current family, or clears it to null for an unknown ID; repository events
         /// and visual data follow this family.
         /// </summary>
         public VDECommonInterface.TrendsFamilyDO GetCurrentTrendsFamilyDOFor(Guid familyID)
         {
            m_CurrentTrendsFamilyDO = this.FamilyMetaData.ContainsKey(familyID) ? this.FamilyMetaData[familyID] : null;
            return m_CurrentTrendsFamilyDO;
         }


         #region === Private Methods ===

         /// <summary>
         /// Заменяет ключи в параметрах из VDECommonInterface.TrendParamDO на OrderedExtendedDataIdentifierDO,
         /// используя их порядковый номер в словаре для установки уникальности.
         /// </summary>
         private void _RefreshData()
         {
            // Identifiers seen so far; the linear Find keeps the first instance of each, so
            // parameters with equal base identifiers in different families end up sharing one key
            // object.
            var mCollection = new List<VDECommonInterface.ExtendedDataIdentifierDO>();

            // Numbering runs over families in dictionary order and parameters in list order; for
            // example family A with P and Q, then family B with P, gives P order 0 with FamilyIDs
            // [A, B] and Q order 1.
            long mIDX = 0;
            VDECommonInterface.ExtendedDataIdentifierDO mEDIDO;
            OrderedExtendedDataIdentifierDO mOEDIDO;

            foreach (var mTrendDO in this.FamilyMetaData.Values)
            {
               foreach (var mTPBDO in mTrendDO.Parameters)
               {
                  // x is typed as the base class, so the match uses ExtendedDataIdentifierDO's
                  // equality and ignores OrderID.
                  mEDIDO = mCollection.Find(x => x.Equals((VDECommonInterface.ExtendedDataIdentifierDO)mTPBDO.DIdentifier));

                  if (null == mEDIDO)
                  {
                     mOEDIDO = new OrderedExtendedDataIdentifierDO(mIDX++, mTrendDO.FamilyId, (VDECommonInterface.ExtendedDataIdentifierDO)mTPBDO.DIdentifier);
                     mTPBDO.DIdentifier = mOEDIDO;
                     mCollection.Add(mOEDIDO);
                  }
                  else
                  {
                     // A family is recorded once even if it lists the same identifier twice.
                     if (!((OrderedExtendedDataIdentifierDO)mEDIDO).FamilyIDs.Contains(mTrendDO.FamilyId))
                     {
                        ((OrderedExtendedDataIdentifierDO)mEDIDO).FamilyIDs.Add(mTrendDO.FamilyId);
                     }
                     mTPBDO.DIdentifier = mEDIDO;
                  }
               }
            }
         }
         #endregion
      }
      #endregion
      // ========================================



      #region === Репозитории параметров ===
      /// <summary>
      /// Абстрактный класс для параметров из потоков ED и трендов.
      /// </summary>
      public abstract class Abstract_Parameters_Repository
      {
         #region === Структура для получения данных, видимых для клиента ===

         /// <summary>
         /// Структура видимых параметров ED и трендов. Идентифицируется по TrendTag.
         /// Все массивы данных имеют одинаковый размер.
         /// </summary>
         public class Visual_ED_Tag_Params_DO
         {
            /// <summary>
            /// Используется для уникальной идентификации параметра.
            /// </summary>
            public long TrendTag { get; private set; }

            /// <summary>
            /// Параметры ED имеют только один элемент массива.
            /// </summary>
            public DateTime[] Times { get; set; }

            /// <summary>
            /// Параметры ED обычно имеют только один элемент массива, зависит от используемого протокола.
            /// </summary>
            public byte[] Validities { get; set; }

            /// <summary>
            /// Per-sample lower bound with one entry per Times element; Get_ED_Trends_For points it
            /// at the same array as MaxValues, so writing one changes both.
            /// </summary>
            public float[] MinValues { get; set; }

            public float[] MaxValues { get; set; }


            /// <summary>
            /// All arrays stay null until a builder fills them; trendTag is the key's OrderID.
            /// </summary>
            internal Visual_ED_Tag_Params_DO(long trendTag)
            {
               this.TrendTag = trendTag;
               this.Times = null;
               this.Validities = null;
               this.MinValues = null;
               this.MinValues = null;
               this.MaxValues = null;
            }
         }
         // ========================================
         #endregion




         #region === EventArgs ===

         public abstract class DataForCurrentTrendsFamilyDOEventArgs : EventArgs
         {
            /// <summary>
            /// Visual series keyed by TrendTag.
            /// </summary>
            public Dictionary<long, Visual_ED_Tag_Params_DO> TrendList { get; private set; }

            /// <summary>
            /// Sample times as UTC FILETIME values; empty until a subclass fills it.
            /// </summary>
            public long[] TimesAsLong { get; protected set; }


            protected DataForCurrentTrendsFamilyDOEventArgs(Dictionary<long, Visual_ED_Tag_Params_DO> trendList)
            {
               this.TrendList = trendList;
               this.TimesAsLong = new long[0];
            }


            /// <summary>
            /// Uses only the first entry of TrendList, since the ED series from Get_ED_Trends_For
            /// share one time array; an empty TrendList leaves the empty array from the
            /// constructor.
            /// </summary>
            protected void ResetTimesAsLong()
            {
               foreach (var mVETPDO in this.TrendList.Values)
               {
                  this.TimesAsLong = new long[mVETPDO.Times.Length];

                  for (int i = 0; i < mVETPDO.Times.Length; i++)
                  {
                     // SpecifyKind relabels each time as UTC without shifting its clock value
                     // before the FILETIME conversion.
                     this.TimesAsLong[i] = DateTime.SpecifyKind(mVETPDO.Times[i], DateTimeKind.Utc).ToFileTimeUtc(); ;
                  }

                  break;
               }
            }
         }
         #endregion




         /// <summary>
         /// Shared source of keys; RefreshData reads its FamilyMetaData.
         /// </summary>
         protected readonly FamilyMetaDataCache m_FamilyMetaDataCache;

         /// <summary>
         /// Guards m_Parameters and the subclasses' tables; C# lock is re-entrant, so an event
         /// handler running on the locking thread can call the locked query methods.
         /// </summary>
         protected readonly object m_ThreadLocker;

         /// <summary>
         /// Ни значения, ни ключи в этом словаре менять нельзя, если не включена блокировка lock.
         /// </summary>
         protected readonly Dictionary<OrderedExtendedDataIdentifierDO, VDECommonInterface.ContinuousTrendParamDO> m_Parameters;


         /// <summary>
         /// Rebuilds the subclass's table from the current family metadata.
         /// </summary>
         public abstract void Reset();


         protected Abstract_Parameters_Repository(FamilyMetaDataCache familyMetaDataCache)
         {
            this.m_FamilyMetaDataCache = familyMetaDataCache;

            this.m_ThreadLocker = new object();

            this.m_Parameters = new Dictionary<OrderedExtendedDataIdentifierDO, VDECommonInterface.ContinuousTrendParamDO>();
         }

         /// <summary>
         /// Вызывает заполнение словаря dictionaryToFill объектами типа OrderedExtendedDataIdentifierDO -
         /// ключами, соответствующими ключам в словаре m_Parameters, и пустыми объектами - значениями.
         /// </summary>
         /// <typeparam name="T"></typeparam>
         /// <param name="dictionaryToFill"></param>
         protected void RefreshData<T>(Dictionary<OrderedExtendedDataIdentifierDO, T> dictionaryToFill) where T : new()
         {
            // Both tables are rebuilt from scratch, so any history held in dictionaryToFill is
            // lost.
            this.m_Parameters.Clear();
            dictionaryToFill.Clear();

            var mCollection = new List<OrderedExtendedDataIdentifierDO>();
            OrderedExtendedDataIdentifierDO mOEDIDO;

            // Reading FamilyMetaData makes sure its build has replaced these DIdentifiers with
            // ordered keys, which the casts below rely on.
            foreach (var mTrendDO in m_FamilyMetaDataCache.FamilyMetaData.Values)
            {
               foreach (var mTPBDO in mTrendDO.Parameters)
               {
                  // Keys shared by several families are one object, so only the first occurrence
                  // is added and Dictionary.Add never meets a duplicate; m_Parameters keeps the
                  // parameter object of the first family listing it.
                  mOEDIDO = mCollection.Find(x => x.Equals((OrderedExtendedDataIdentifierDO)mTPBDO.DIdentifier));

                  if (null == mOEDIDO)
                  {
                     dictionaryToFill.Add((OrderedExtendedDataIdentifierDO)mTPBDO.DIdentifier, new T());
                     m_Parameters.Add((OrderedExtendedDataIdentifierDO)mTPBDO.DIdentifier, (VDECommonInterface.ContinuousTrendParamDO)mTPBDO);
                     mCollection.Add((OrderedExtendedDataIdentifierDO)mTPBDO.DIdentifier);
                  }
               }
            }
         }


         /// <summary>
         /// Copies the order number that ChainPhasesByED wrote into each chain's phase child onto
         /// the repository parameter with the same ParamProps.Identifier and ChannelId. Chains
         /// without a phase child are skipped, and only the first matching parameter changes.
         /// </summary>
         internal virtual void UpdatePhasesFrom(List<FamilyMetaDataCache.TreeNodeTrendParamBaseDO> parameterPhaseChains)
         {
            if (null == parameterPhaseChains || parameterPhaseChains.Count.Equals(0)) return;

            int mBandPhaseID = -1;
            Guid mBandID = Guid.Empty, mPhaseID = Guid.Empty;

            foreach (var mTNTPBDO in parameterPhaseChains)
            {
               // Reset for each chain so a chain without a phase child cannot reuse the previous
               // chain's values.
               mBandID = Guid.Empty; mPhaseID = Guid.Empty;

               foreach (var mChild in mTNTPBDO.Childs)
               {
                  if (mChild.ParameterDO.ParamProps.ParameterValueType.Equals(DomainObjects.ValueTypes.Phase))
                  {
                     mBandID = mChild.ParameterDO.ParamProps.Identifier;
                     mBandPhaseID = mChild.ParameterDO.ParamProps.ParentId;
                     mPhaseID = mChild.ParameterDO.DIdentifier.ChannelId;
                     break;
                  }
               }

               if (!mBandID.Equals(Guid.Empty))
               {
                  foreach (var mTPBDO in m_Parameters.Values)
                  {
                     var mParameterID = mTPBDO.ParamProps.Identifier;

                     if (mParameterID.Equals(mBandID))
                     {
                        if (mTPBDO.DIdentifier.ChannelId.Equals(mPhaseID))
                        {
                           mTPBDO.ParamProps.ParentId = mBandPhaseID;
                           break;
                        }
                     }
                  }
               }
            }
         }
      }
      #endregion
      // ========================================




      #region === ED_Parameters_Repository ===

      public class ED_Parameters_Repository : Abstract_Parameters_Repository
      {
         #region === Event Handling ===

         /// <summary>
         /// Payload of OnEDParamsCalculated: visual ED series and the newest values for the current
         /// family.
         /// </summary>
         public class ED_DataForCurrentTrendsFamilyDOEventArgs : DataForCurrentTrendsFamilyDOEventArgs
         {
            public Dictionary<OrderedExtendedDataIdentifierDO, VDECommonInterface.OnlineDeviceParamDO> ED_Params_Dictionary { get; private set; }

            internal ED_DataForCurrentTrendsFamilyDOEventArgs(
               Dictionary<long, Visual_ED_Tag_Params_DO> ed_TrendList, Dictionary<OrderedExtendedDataIdentifierDO, VDECommonInterface.OnlineDeviceParamDO> ed_Params_Dictionary)
               : base(ed_TrendList)
            {
               this.ED_Params_Dictionary = ed_Params_Dictionary;

               // Fills TimesAsLong from the first visual series.
               this.ResetTimesAsLong();
            }
         }


         /// <summary>
         /// Raised from CreateNewEDLayer while the repository lock is held.
         /// </summary>
         public event EventHandler<ED_DataForCurrentTrendsFamilyDOEventArgs> OnEDParamsCalculated;
         #endregion




         /// <summary>
         /// Width of the ED history window: _RemoveLayerUpTo drops layers older than the newest
         /// packet's time minus this many minutes.
         /// </summary>
         private const double PERIOD_IN_MINUTES = 1.0;


         /// <summary>
         /// Ключ в этом словаре не меняется, а элементы связанного списка обновляются с каждым приходом Express-диагностики.
         /// Ни элементы этого словаря, ни его ключи не меняются, поэтому для доступа к нему не обязательна блокировка lock.
         /// </summary>
         private readonly Dictionary<OrderedExtendedDataIdentifierDO, LinkedList<LinkedOnlineDeviceParamDO>> m_Parameters_ED_Table;


         // ======================================

         #region === Конструктор (вызывается в CurrentRealTimeContext) ===

         /// <summary>
         /// Конструктор (вызывается в CurrentRealTimeContext) принимает следующее:
         /// FamilyMetaDataCache - описание структуры семейств (семейства и параметры, которые туда входят), DIdentifier используется как ключ;
         /// </summary>
         /// <param name="familyMetaDataCache">Кэш скомпилированных семейств</param>
         internal ED_Parameters_Repository(FamilyMetaDataCache familyMetaDataCache)
            : base(familyMetaDataCache)
         {
            // Checked after the base constructor has already stored the reference.
            if (familyMetaDataCache == null) throw new ArgumentNullException("ED_Parameters_Repository: Ссылка на кэш параметров семейств агрегата не может быть null.");

            m_Parameters_ED_Table = new Dictionary<OrderedExtendedDataIdentifierDO, LinkedList<LinkedOnlineDeviceParamDO>>();

            // RefreshData reads FamilyMetaData, so building this repository triggers the metadata
            // fetch from the machine node.
            this.RefreshData(m_Parameters_ED_Table);
         }
         #endregion
         // ======================================

         #region === Public Methods ===

         /// <summary>
         /// Тренды экспресс-диагностики, которые пришли с самого начала, сцепляются со значениями параметров из в ParamsED.
         /// Параметры Bands возвращают только значения своих фаз Phase: OuterPhase, MiddlePhase, InnerPhase.
         /// </summary>
         /// <param name="paramsED"></param>
         /// <returns></returns>
         internal bool ChainPhasesByED(VDECommonInterface.ParamsED_DO paramsED)
         {
            // With no chains there is nothing to bind, so binding counts as done and is not
            // retried.
            if (null == m_FamilyMetaDataCache.ParameterPhaseChains || m_FamilyMetaDataCache.ParameterPhaseChains.Count.Equals(0))
            {
               m_FamilyMetaDataCache.IsPhaseDataChained = true;
               return m_FamilyMetaDataCache.IsPhaseDataChained;
            }

            DomainObjects.EquatableParameterProperties mParamProps = null;

            // Cleared first; only a match below sets it, so the result is true when at least one
            // chain found its ED parameter.
            m_FamilyMetaDataCache.IsPhaseDataChained = false;

            foreach (var mTNTDO in m_FamilyMetaDataCache.ParameterPhaseChains)
            {
               // A chain is matched only within the vibro channel whose number equals the band's
               // ChannelNumber.
               if (!paramsED.VibroChannels.ContainsKey((ushort)((VDECommonInterface.ExtendedDataIdentifierDO)mTNTDO.ParameterDO.DIdentifier).ChannelNumber)) continue;  // Нет параметров с таким номером канала.

               mParamProps = new DomainObjects.EquatableParameterProperties(mTNTDO.ParameterDO.ParamProps);  // Параметры трендов, не ED.

               var mVChannelList = paramsED.VibroChannels[(ushort)((VDECommonInterface.ExtendedDataIdentifierDO)mTNTDO.ParameterDO.DIdentifier).ChannelNumber];

               foreach (var oldedp in mVChannelList.Params)  // Это возможные параметры ED с их новыми идентификаторами прихода.
               {
                  // The first ED parameter matching the band by EqualsBySmartPropSet wins: its
                  // PhaseId goes onto the band, its OrderNumer becomes the ParentId of the band's
                  // first phase child, and UpdatePhasesFrom later copies that number into the
                  // repositories.
                  if (mParamProps.EqualsBySmartPropSet(new DomainObjects.EquatableParameterProperties(oldedp.Key)))
                  {
                     ((DomainObjects.RelBandProperties)mTNTDO.ParameterDO.ParamProps).PhaseId = ((DomainObjects.RelBandProperties)oldedp.Key).PhaseId;

                     foreach (var mChild in mTNTDO.Childs)
                     {
                        if (mChild.ParameterDO.ParamProps.ParameterValueType.Equals(DomainObjects.ValueTypes.Phase))
                        {
                           mChild.ParameterDO.ParamProps.ParentId = ((DomainObjects.RelBandProperties)oldedp.Key).OrderNumer;
                           break;
                        }
                     }

                     m_FamilyMetaDataCache.IsPhaseDataChained = true;

                     break;
                  }
               }
            }

            return m_FamilyMetaDataCache.IsPhaseDataChained;
         }
         // ======================================

         public override void Reset()
         {
            // Clears the whole ED history and re-keys it from the current metadata.
            this.RefreshData(m_Parameters_ED_Table);
         }
         // ======================================

         /// <summary>
         /// Работает, когда приходит пакет параметров ED.
         /// </summary>
         /// <param name="ED_Data"></param>
         /// <returns></returns>
         internal bool CreateNewEDLayer(VDECommonInterface.ParamsED_DO ED_Data)
         {
            if (ED_Data == null) throw new ArgumentNullException("ED_Parameters_Repository: Ссылка на объект данных Экспресс-Диагностики не может быть null.");

            // Синхронизировать трендовые параметры и параметры потоков ED времени DevicePacketTime не нужно:
            // ED приходят только тогда, когда трендовый пакет обработан.

            if (m_Parameters_ED_Table.Count.Equals(0)) return false;

            // The lock is held while the history is checked, trimmed, extended and the event
            // raised.
            lock (m_ThreadLocker)
            {
               // Only the first list is inspected; all lists gain layers together, so its newest
               // layer stands for all. The packet proceeds if that list is empty or the packet is
               // strictly newer; an equal or older DeviceTime returns false with nothing changed.
               foreach (var mLOPDOLinkedList in m_Parameters_ED_Table.Values)
               {
                  if (mLOPDOLinkedList.Count.Equals(0) || mLOPDOLinkedList.First.Value.ParamsED_DO.DeviceTime < ED_Data.DeviceTime)
                  {
                     break;
                  }

                  return false;  // Иначе идёт обработка пакета вчерашнего семейства. Возможно,пакет ED не относится к пакетам, по которым строятся тренды.
               }

               // Example: layers at 10:00:00 and 10:00:30 and a packet at 10:01:10 give a cutoff
               // of 10:00:10, so the 10:00:00 layer goes and the 10:00:30 one stays.
               this._RemoveLayerUpTo(ED_Data.DeviceTime);

               VDECommonInterface.OnlineDeviceParamDO mDoubleDO;

               foreach (var mPInfo in m_Parameters_ED_Table)
               {
                  // Each parameter gets a new newest layer, which keeps all list lengths equal; it
                  // starts with the default Normal, Test, 0 value.
                  mPInfo.Value.AddFirst(new LinkedOnlineDeviceParamDO(ED_Data));
                  mDoubleDO = this._GetDataTriple(mPInfo.Key, ED_Data);
                  // Calculated parameters and parameters absent from the packet keep the default
                  // value.
                  if (mDoubleDO != null) mPInfo.Value.First.Value.OnlineDeviceParamDO = mDoubleDO;
               }

               // Raised before returning, still inside the lock.
               this._SendMessage_EDCalculated();
            }

            return true;
         }
         // ======================================

         public IEnumerable<Visual_ED_Tag_Params_DO> Get_ED_Trends_For(Guid familyID)
         {
            // An unknown family yields nothing. As an iterator, nothing here runs until
            // enumeration starts, and the lock stays held across yields until enumeration ends or
            // the enumerator is disposed.
            if (!m_FamilyMetaDataCache.FamilyMetaData.ContainsKey(familyID)) yield break;

            lock (m_ThreadLocker)
            {
               int mNumOfPacketsInHistory = -1;
               DateTime[] mDateTimes = null;
               List<DateTime> mDateTimesToOverride = null;
               List<float> mHistoryValues = null;
               List<byte> mHistoryValidities = null;
               Visual_ED_Tag_Params_DO mVETPDO;
               VDECommonInterface.OnlineDeviceParamDO mDoubleDO;

               foreach (var mPI in m_Parameters_ED_Table)
               {
                  // An empty history list ends the whole sequence, not just this parameter.
                  if (mPI.Value.Count.Equals(0))
                  {
                     yield break;
                  }

                  if (!mPI.Key.FamilyIDs.Contains(familyID)) continue;

                  // TrendTag is the key's OrderID.
                  mVETPDO = new Visual_ED_Tag_Params_DO(mPI.Key.OrderID);

                  mNumOfPacketsInHistory = mPI.Value.Count;

                  if (mHistoryValues == null)
                  {
                     mHistoryValues = new List<float>(mNumOfPacketsInHistory);
                     mHistoryValidities = new List<byte>(mNumOfPacketsInHistory);
                     mDateTimesToOverride = new List<DateTime>(mNumOfPacketsInHistory);
                  }
                  else
                  {
                     // The time list is not cleared because it is filled only for the first
                     // parameter.
                     mHistoryValues.Clear();
                     mHistoryValidities.Clear();
                  }

                  // Новые пакеты добавляются в начало меньшими временами, а старые обрезаются с конца.
                  // Перегонка в массивы ниже ведёт к переключению с новых пакетов на старые и в обратную сторону.
                  var mLinkedNode = mPI.Value.Last;

                  // Walks from Last, the oldest layer, back to First, so arrays run oldest to
                  // newest; layers added at t1, t2, t3 are held as t3, t2, t1 and come out as t1,
                  // t2, t3.
                  mDoubleDO = null;
                  while (mLinkedNode != null)
                  {
                     mDoubleDO = mLinkedNode.Value.OnlineDeviceParamDO;
                     mHistoryValues.Add(mDoubleDO.Value);
                     mHistoryValidities.Add((byte)mDoubleDO.Validity);

                     if (mDateTimes == null) // Времена собираются только для первого параметра.
                     {
                        mDateTimesToOverride.Add(mLinkedNode.Value.ParamsED_DO.DeviceTime);
                     }

                     mLinkedNode = mLinkedNode.Previous;
                  }

                  // Множество значений min и max совпадают.
                  mVETPDO.MaxValues = mHistoryValues.ToArray();
                  mVETPDO.MinValues = mVETPDO.MaxValues;

                  // Вычисление статуса состояния.
                  mVETPDO.Validities = mHistoryValidities.ToArray();

                  // Массив времён создаётся один раз и используется всеми параметрами.
                  if (mDateTimes == null)
                  {
                     mDateTimes = mDateTimesToOverride.ToArray();
                  }
                  // The time array made for the first yielded parameter is reused by every later
                  // one; it lines up because all lists hold the same layers.
                  mVETPDO.Times = mDateTimes;


                  yield return mVETPDO;
               }
            }

         }


         public Dictionary<long, Visual_ED_Tag_Params_DO> Get_ED_Trends_Dict_For(Guid familyID)
         {
            var mResultDict = new Dictionary<long, Visual_ED_Tag_Params_DO>();
            foreach (var mVETPDO in this.Get_ED_Trends_For(familyID))
            {
               // Each key has its own OrderID, so TrendTags do not collide in Add.
               mResultDict.Add(mVETPDO.TrendTag, mVETPDO);
            }
            return mResultDict;
         }


         /// <summary>
         /// Параметры экспресс-диагностики - ParamDOs, входящие в семейство familyID.
         /// </summary>
         /// <param name="familyID">Параметры, входящие в это семейство</param>
         public IEnumerable<KeyValuePair<OrderedExtendedDataIdentifierDO, VDECommonInterface.OnlineDeviceParamDO>> Get_ParamsED_For(Guid familyID)
         {
            // Same family check and iterator locking as Get_ED_Trends_For.
            if (!m_FamilyMetaDataCache.FamilyMetaData.ContainsKey(familyID)) yield break;

            lock (m_ThreadLocker)
            {
               foreach (var mPI in m_Parameters_ED_Table)
               {
                  if (mPI.Value.Count.Equals(0))
                  {
                     yield break;
                  }

                  if (!mPI.Key.FamilyIDs.Contains(familyID)) continue;


                  // Pairs each key with the value from First, the newest layer.
                  yield return new KeyValuePair<OrderedExtendedDataIdentifierDO, VDECommonInterface.OnlineDeviceParamDO>(
                     mPI.Key, mPI.Value.First.Value.OnlineDeviceParamDO);
               }
            }
         }


         public Dictionary<OrderedExtendedDataIdentifierDO, VDECommonInterface.OnlineDeviceParamDO> Get_ParamsED_Dictionary_For(Guid familyID)
         {
            var mResultDict = new Dictionary<OrderedExtendedDataIdentifierDO, VDECommonInterface.OnlineDeviceParamDO>();
            foreach (var mPair in this.Get_ParamsED_For(familyID))
            {
               mResultDict.Add(mPair.Key, mPair.Value);
            }
            return mResultDict;
         }
         #endregion
         // ======================================

         #region === Nested Classes ===

         private class LinkedOnlineDeviceParamDO
         {
            /// <summary>
            /// Value for one parameter in this layer; replaced when the packet supplies one.
            /// </summary>
            internal VDECommonInterface.OnlineDeviceParamDO OnlineDeviceParamDO { get; set; }

            /// <summary>
            /// Packet this layer came from; its DeviceTime orders and trims the history.
            /// </summary>
            internal VDECommonInterface.ParamsED_DO ParamsED_DO { get; private set; }


            internal LinkedOnlineDeviceParamDO(VDECommonInterface.ParamsED_DO paramsED_DO)
            {
               if (paramsED_DO == null) throw new ArgumentNullException("LinkedOnlineDeviceParamDO: Ссылка на объект экспресс-диагностики не может быть null.");

               this.ParamsED_DO = paramsED_DO;
               this.OnlineDeviceParamDO = new VDECommonInterface.OnlineDeviceParamDO();
               // Defaults kept when the packet holds no value for the parameter.
               this.OnlineDeviceParamDO.State = DomainObjects.EventStatusTypes.Normal;
               this.OnlineDeviceParamDO.Validity = DomainObjects.ValidityDataTypes.Test;
               this.OnlineDeviceParamDO.Value = 0f;
            }
         }
         #endregion
         // ======================================

         #region === Private Methods ===

         private void _RemoveLayerUpTo(DateTime cutoffTime)
         {
            if (m_Parameters_ED_Table.Count.Equals(0)) return;

            // Cutoff is one period before the new packet; layers strictly older than it are
            // removed from each list's tail, where the oldest ones sit.
            var mTimeToCompare = cutoffTime.AddMinutes(-PERIOD_IN_MINUTES);

            foreach (var mPI in m_Parameters_ED_Table)
            {
               while (!mPI.Value.Count.Equals(0) && mPI.Value.Last.Value.ParamsED_DO.DeviceTime < mTimeToCompare)
               {
                  mPI.Value.RemoveLast();
               }
            }
         }


         private VDECommonInterface.OnlineDeviceParamDO _GetDataTriple(OrderedExtendedDataIdentifierDO paramDIdentifier, VDECommonInterface.ParamsED_DO paramsED)
         {
            // Calculated parameters are not read from the packet; null leaves the default layer
            // value.
            if (m_Parameters[paramDIdentifier].ParamProps.IsCalculated) return null;

            VDECommonInterface.OnlineDeviceParamDO mODP_DO = null;

            // Tacho and Regime values are looked up by channel number; a Vibro channel holds
            // several parameters and needs a property match. Any other signal type throws
            // ArgumentOutOfRangeException.
            switch (m_Parameters[paramDIdentifier].SignalType)
            {
               case DomainObjects.SignalTypes.Tacho:
                  if (paramsED.TachoChannels.ContainsKey((ushort)paramDIdentifier.ChannelNumber))
                  {
                     mODP_DO = paramsED.TachoChannels[(ushort)paramDIdentifier.ChannelNumber];
                  }
                  break;

               case DomainObjects.SignalTypes.Regime:
                  if (paramsED.RegimeParams.ContainsKey((ushort)paramDIdentifier.ChannelNumber))
                  {
                     mODP_DO = paramsED.RegimeParams[(ushort)paramDIdentifier.ChannelNumber];
                  }
                  break;

               case DomainObjects.SignalTypes.Vibro:
                  if (paramsED.VibroChannels.ContainsKey((ushort)paramDIdentifier.ChannelNumber))
                  {
                     mODP_DO = _GetDataTripleFrom(paramsED.VibroChannels[(ushort)paramDIdentifier.ChannelNumber], m_Parameters[paramDIdentifier]);
                  }
                  break;

               default:
                  throw new ArgumentOutOfRangeException(string.Format("ED_Parameters_Repository: Некорректный тип сигнала в параметре - {0}.", m_Parameters[paramDIdentifier].SignalType));
            }

            return mODP_DO;
         }


         private VDECommonInterface.OnlineDeviceParamDO _GetDataTripleFrom(VDECommonInterface.OnlineDeviceEDVibroChannelDO vibroChannelList, VDECommonInterface.ContinuousTrendParamDO trendParameter)
         {
            var mEquatablePropSect = new DomainObjects.EquatableParameterProperties(trendParameter.ParamProps);

            foreach (var mPair in vibroChannelList.Params)
            {
               // Returns the first packet parameter whose properties match by
               // EqualsBySmartPropSet, or null if none does.
               if (mEquatablePropSect.EqualsBySmartPropSet(new DomainObjects.EquatableParameterProperties(mPair.Key)))
               {
                  return mPair.Value;
               }
            }

            return null;
         }


         private void _SendMessage_EDCalculated()
         {
            // Events are built only for the current family and only when someone listens.
            if (null == m_FamilyMetaDataCache.CurrentTrendsFamilyDO) return;
            if (null == this.OnEDParamsCalculated) return;

            // Both dictionaries come from the locked query methods, which re-enter the lock held
            // by CreateNewEDLayer on this thread.
            var mTrendsToVisualizageDO = new ED_DataForCurrentTrendsFamilyDOEventArgs(
                           this.Get_ED_Trends_Dict_For(m_FamilyMetaDataCache.CurrentTrendsFamilyDO.FamilyId),
                           this.Get_ParamsED_Dictionary_For(m_FamilyMetaDataCache.CurrentTrendsFamilyDO.FamilyId));

            this.OnEDParamsCalculated(this, mTrendsToVisualizageDO);
         }
         #endregion
         // ======================================
      }
      #endregion
      // ========================================




      #region === RTWelnozaTrends_Parameters_Repository ===
      /// <summary>
      /// Репозиторий вычисляемых параметров для потоков WelnozaTrends.
      /// Хранит Ensemble трендов.
      /// </summary>
      public class RTWelnozaTrends_Parameters_Repository : Abstract_Parameters_Repository
      {
         #region === Event Handling ===

         /// <summary>
         /// Carries only what happened, not the data; listeners call GetDataToVisualizate to fetch
         /// the series.
         /// </summary>
         public class WelnozaTrendsDataForCurrentTrendsFamilyDOEventArgs : EventArgs
         {
            /// <summary>
            /// DataRequested comes from the request flag, DataCalculated and NewDataMissed from
            /// UpdateData, DataReseted from Reset; Undefined is not raised in this class.
            /// </summary>
            public enum ActionTypes { Undefined, DataRequested, DataCalculated, NewDataMissed, DataReseted }

            public ActionTypes ActionType { get; private set; }

            public WelnozaTrendsDataForCurrentTrendsFamilyDOEventArgs(ActionTypes actionType)
            {
               this.ActionType = actionType;
            }
         }


         /// <summary>
         /// Snapshot built by GetDataToVisualizate, with the times passed in rather than taken from
         /// the first series.
         /// </summary>
         public class WelnozaTrendsDataToVisualizate_DO : DataForCurrentTrendsFamilyDOEventArgs
         {
            internal WelnozaTrendsDataToVisualizate_DO(Dictionary<long, Visual_ED_Tag_Params_DO> trendList,
                                                                   long[] timesAsLong)
               : base(trendList)
            {
               if (null == timesAsLong) throw new ArgumentNullException("WelnozaTrendsDataToVisualizate_DO: Ссылка на массив времен не может быть null.");
               this.TimesAsLong = timesAsLong;
            }
         }


         /// <summary>
         /// Raised only while a current family is selected.
         /// </summary>
         public event EventHandler<WelnozaTrendsDataForCurrentTrendsFamilyDOEventArgs> OnWelnozaTrendsCalculated;
         #endregion




         /// <summary>
         /// Source of new trend data for UpdateData.
         /// </summary>
         private readonly RTMachineNode m_RTMachineNode;

         /// <summary>
         /// Per-parameter accumulators; UpdateData appends one entry per sample time to every one,
         /// so each list length equals m_Times.Count.
         /// </summary>
         private readonly Dictionary<OrderedExtendedDataIdentifierDO, VDECommonInterface.OnlineDeviceWelnozaTrendParamMeanDO> m_Parameters_WelnozaTrends_Links;


         /// <summary>
         /// Общие для всех каналов метки времени для начала каждого из периодов накоплений Tendency.
         /// </summary>
         private readonly List<DateTime> m_Times;
         /// <summary>
         /// Latest sample time received; UpdateData asks the machine node only for data after it.
         /// </summary>
         private DateTime m_DateTimeOfLastTrendData;



         /// <summary>
         /// Same samples as m_Times in raw long form, copied into TimesAsLong.
         /// </summary>
         private readonly List<long> m_TimesAsLong;


         // ======================================

         #region === Конструктор ===

         internal RTWelnozaTrends_Parameters_Repository(FamilyMetaDataCache familyMetaDataCache, RTMachineNode rtMachineNode)
            : base(familyMetaDataCache)
         {
            if (rtMachineNode == null) throw new ArgumentNullException("RTWelnozaTrends_Parameters_Repository: Ссылка на узел агрегата не может быть null.");
            m_RTMachineNode = rtMachineNode;


            m_Parameters_WelnozaTrends_Links = new Dictionary<OrderedExtendedDataIdentifierDO, VDECommonInterface.OnlineDeviceWelnozaTrendParamMeanDO>();

            m_Times = new List<DateTime>();
            m_TimesAsLong = new List<long>();

            // Reset fills the accumulator table and raises DataReseted, which has no subscribers
            // during construction.
            this.Reset();
         }
         #endregion

         #region === Public Methods and Properties ===

         internal void UpdateData()
         {
            // A null result means nothing new: listeners get NewDataMissed and no state changes.
            var mWelnozaTrendsData = m_RTMachineNode.GetWelnozaTrendsAfter(m_DateTimeOfLastTrendData);

            if (null == mWelnozaTrendsData)
            {
               this._SendMessage_RTWelnozaTrendsActionExecuted(WelnozaTrendsDataForCurrentTrendsFamilyDOEventArgs.ActionTypes.NewDataMissed);
               return;
            }


            lock (m_ThreadLocker)
            {
               // Status written for samples of parameters that have no source data.
               var mTrendStatus = (byte)5;
               var mMaxDateTime = DateTime.MinValue;
               // Times are appended in the order received, while the last-data time keeps the
               // largest value, not the last one.
               foreach (var mTrendTime in mWelnozaTrendsData.Times)
               {
                  mMaxDateTime = Zenledor.VDECommon.CommonRoutines.DateTimeLocalFromLong(mTrendTime);
                  m_Times.Add(mMaxDateTime);
                  m_TimesAsLong.Add(mTrendTime);

                  if (m_DateTimeOfLastTrendData < mMaxDateTime)
                  {
                     m_DateTimeOfLastTrendData = mMaxDateTime;
                  }
               }

               VDECommonInterface.OnlineDeviceWelnozaTrendParamMeanDO mWelnozaTrendParamMeanDO;
               foreach (var mKeyValue in m_Parameters_WelnozaTrends_Links)
               {
                  // Null for calculated parameters or ones missing from the data; those get zero
                  // values with the fixed status for each new time.
                  mWelnozaTrendParamMeanDO = this._GetTrendsData(mKeyValue.Key, mWelnozaTrendsData);

                  for (int i = 0; i < mWelnozaTrendsData.Times.Count; i++)
                  {
                     if (null == mWelnozaTrendParamMeanDO)
                     {
                        mKeyValue.Value.MaxValues.Add(0f);
                        mKeyValue.Value.MinValues.Add(0f);
                        mKeyValue.Value.Validities.Add(mTrendStatus);
                     }
                     else
                     {
                        // Reads index i from the source arrays, so each needs at least Times.Count
                        // entries.
                        mKeyValue.Value.MaxValues.Add(mWelnozaTrendParamMeanDO.MaxValues[i]);
                        mKeyValue.Value.MinValues.Add(mWelnozaTrendParamMeanDO.MinValues[i]);
                        mKeyValue.Value.Validities.Add(mWelnozaTrendParamMeanDO.Validities[i]);
                     }
                  }
               }


               // Raised inside the lock, after all accumulators have grown.
               this._SendMessage_RTWelnozaTrendsActionExecuted(WelnozaTrendsDataForCurrentTrendsFamilyDOEventArgs.ActionTypes.DataCalculated);
            }
         }


         private VDECommonInterface.OnlineDeviceWelnozaTrendParamMeanDO _GetTrendsData(
            OrderedExtendedDataIdentifierDO paramDIdentifier, VDECommonInterface.RTWelnozaTrendsDO welnozaTrendsData)
         {
            // Same selection as the ED repository's _GetDataTriple, over the trend data's channel
            // tables.
            if (m_Parameters[paramDIdentifier].ParamProps.IsCalculated) return null;

            VDECommonInterface.OnlineDeviceWelnozaTrendParamMeanDO mWelnozaTrendParamMeanDO = null;

            switch (m_Parameters[paramDIdentifier].SignalType)
            {
               case DomainObjects.SignalTypes.Tacho:
                  if (welnozaTrendsData.TachoChannels.ContainsKey((ushort)paramDIdentifier.ChannelNumber))
                  {
                     mWelnozaTrendParamMeanDO = welnozaTrendsData.TachoChannels[(ushort)paramDIdentifier.ChannelNumber];
                  }
                  break;

               case DomainObjects.SignalTypes.Regime:
                  if (welnozaTrendsData.RegimeParams.ContainsKey((ushort)paramDIdentifier.ChannelNumber))
                  {
                     mWelnozaTrendParamMeanDO = welnozaTrendsData.RegimeParams[(ushort)paramDIdentifier.ChannelNumber];
                  }
                  break;

               case DomainObjects.SignalTypes.Vibro:
                  if (welnozaTrendsData.VibroChannels.ContainsKey((ushort)paramDIdentifier.ChannelNumber))
                  {
                     mWelnozaTrendParamMeanDO = _GetWelnozaTrendsDataFrom(welnozaTrendsData.VibroChannels[(ushort)paramDIdentifier.ChannelNumber], m_Parameters[paramDIdentifier]);
                  }
                  break;

               default:
                  throw new ArgumentOutOfRangeException(string.Format("RTWelnozaTrends_Parameters_Repository: Некорректный тип сигнала в параметре - {0}.", m_Parameters[paramDIdentifier].SignalType));
            }

            return mWelnozaTrendParamMeanDO;
         }


         private VDECommonInterface.OnlineDeviceWelnozaTrendParamMeanDO _GetWelnozaTrendsDataFrom(
            VDECommonInterface.OnlineDeviceWelnozaTrendsVibroChannelDO vibroChannelList, VDECommonInterface.ContinuousTrendParamDO trendParameter)
         {
            var mEquatablePropSect = new DomainObjects.EquatableParameterProperties(trendParameter.ParamProps);

            foreach (var mPair in vibroChannelList.Params)
            {
               if (mEquatablePropSect.EqualsBySmartPropSet(new DomainObjects.EquatableParameterProperties(mPair.Key)))
               {
                  return mPair.Value;
               }
            }

            return null;
         }


         private void _SendMessage_RTWelnozaTrendsActionExecuted(WelnozaTrendsDataForCurrentTrendsFamilyDOEventArgs.ActionTypes actionType)
         {
            // Same gating as the ED event: current family selected and a subscriber present.
            if (null == m_FamilyMetaDataCache.CurrentTrendsFamilyDO) return;
            if (null == this.OnWelnozaTrendsCalculated) return;

            var mArgs = new WelnozaTrendsDataForCurrentTrendsFamilyDOEventArgs(actionType);

            this.OnWelnozaTrendsCalculated(this, mArgs);
         }
         // ======================================

         /// <summary>
         /// Каждое новое семество создаёт новые сущности для репозиториев параметров.
         /// Можно делать сброс для одних и тех же трендов.
         /// </summary>
         public override void Reset()
         {
            // Clears the shared times, rebuilds the accumulators from current metadata and rewinds
            // the last-data time, so the next UpdateData asks for everything.
            m_Times.Clear();
            m_TimesAsLong.Clear();

            this.RefreshData(m_Parameters_WelnozaTrends_Links);

            // MinValue makes the next UpdateData request all data after MinValue.
            m_DateTimeOfLastTrendData = DateTime.MinValue;

            this._SendMessage_RTWelnozaTrendsActionExecuted(WelnozaTrendsDataForCurrentTrendsFamilyDOEventArgs.ActionTypes.DataReseted);
         }


         public WelnozaTrendsDataToVisualizate_DO GetDataToVisualizate()
         {
            // Returns null when no family is current or no parameters are known.
            if (null == m_FamilyMetaDataCache.CurrentTrendsFamilyDO) return null;

            if (m_Parameters_WelnozaTrends_Links.Count.Equals(0)) return null;

            var welnozaTrendsDataToVisualizate_DO =
               new WelnozaTrendsDataToVisualizate_DO(new Dictionary<long, Visual_ED_Tag_Params_DO>(), m_TimesAsLong.ToArray());

            VDECommonInterface.OnlineDeviceWelnozaTrendParamMeanDO mWelnozaTrendParamMeanDO;
            Visual_ED_Tag_Params_DO mVETPDO;
            int mNumOfPacketsInHistory;
            // Builds series only for the current family's parameters; each DIdentifier is a key of
            // the accumulator table because FamilyMetaData renumbering and RefreshData share the
            // same key objects.
            foreach (var mTPBDO in m_FamilyMetaDataCache.CurrentTrendsFamilyDO.Parameters)
            {
               mWelnozaTrendParamMeanDO =
                  m_Parameters_WelnozaTrends_Links[(OrderedExtendedDataIdentifierDO)mTPBDO.DIdentifier];

               mVETPDO = new Visual_ED_Tag_Params_DO(((OrderedExtendedDataIdentifierDO)mTPBDO.DIdentifier).OrderID);

               // Sample count of this parameter, equal to m_Times.Count since every accumulator
               // grows with each time.
               mNumOfPacketsInHistory = mWelnozaTrendParamMeanDO.MaxValues.Count;
               mVETPDO.MaxValues = new float[mNumOfPacketsInHistory];
               mVETPDO.MinValues = new float[mNumOfPacketsInHistory];
               mVETPDO.Times = new DateTime[mNumOfPacketsInHistory];
               mVETPDO.Validities = new byte[mNumOfPacketsInHistory];


               for (int j = 0; j < mWelnozaTrendParamMeanDO.MaxValues.Count; j++)
               {
                  mVETPDO.MaxValues[j] = mWelnozaTrendParamMeanDO.MaxValues[j];
                  mVETPDO.MinValues[j] = mWelnozaTrendParamMeanDO.MinValues[j];
                  mVETPDO.Validities[j] = mWelnozaTrendParamMeanDO.Validities[j];
                  // Times come from the shared m_Times by index.
                  mVETPDO.Times[j] = m_Times[j];
               }

               welnozaTrendsDataToVisualizate_DO.TrendList.Add(mVETPDO.TrendTag, mVETPDO);
            }

            return welnozaTrendsDataToVisualizate_DO;
         }


         public DateTime DateTimeOfLastTrendData
         {
            get { return m_DateTimeOfLastTrendData; }
         }


         /// <summary>
         /// Write-only trigger: setting true before any trend time arrived this session raises
         /// DataRequested; false does nothing.
         /// </summary>
         internal bool RTWelnozaTrendsToCalculateAreRequested
         {
            set
            {
               if (value)
               {
                  if (m_Times.Count.Equals(0))  // Трендов за текущую сессию не было.
                  {
                     this._SendMessage_RTWelnozaTrendsActionExecuted(WelnozaTrendsDataForCurrentTrendsFamilyDOEventArgs.ActionTypes.DataRequested);
                  }
               }
            }
         }
         #endregion
         // ======================================
      }
      #endregion
      // ========================================


      #region === Методы ===

      public RealTimeDataCaches(RTMachineNode rtMachineNode)
      {
         if (rtMachineNode == null) throw new ArgumentNullException("RealTimeDataCaches: Ссылка на узел агрегата не может быть null.");
         m_RTMachineNode = rtMachineNode;


         // The cache must exist before the repositories; the ED repository's constructor then
         // triggers the metadata fetch.
         m_FamilyMetaData_Cache = new FamilyMetaDataCache(rtMachineNode);


         m_ED_Parameters_Repository = new ED_Parameters_Repository(m_FamilyMetaData_Cache);


         m_RTWelnozaTrends_Parameters_Repository = new RTWelnozaTrends_Parameters_Repository(m_FamilyMetaData_Cache, m_RTMachineNode);


         m_TimeOfLastUpdate = DateTime.MinValue;
         // Default of 60 s between trend pulls.
         m_UpdatePeriodInSec = 60.0;
      }


      /// <summary>
      /// Кэш таблиц с активными текстовыми метаданными по трендам для всех семейств из TrendsFamilyDO.
      /// </summary>
      public FamilyMetaDataCache FamilyMetaData_Cache
      {
         get { return m_FamilyMetaData_Cache; }
      }


      public ED_Parameters_Repository Repository_Of_ED_Parameters
      {
         get { return m_ED_Parameters_Repository; }
      }


      public RTWelnozaTrends_Parameters_Repository Repository_Of_RTWelnozaTrends_Parameters
      {
         get { return m_RTWelnozaTrends_Parameters_Repository; }
      }


      public double RTWelnozaTrendsUpdatePeriodInSec
      {
         get { return m_UpdatePeriodInSec; }
         set
         {
            // Example: 2 becomes 5, while 30 stays 30.
            m_UpdatePeriodInSec =
               value < MIN_WELNOZA_TRENDS_UPDATE_PERIOD_IN_SEC ? MIN_WELNOZA_TRENDS_UPDATE_PERIOD_IN_SEC : value;
         }
      }


      /// <summary>
      /// Обрабатывает пакет параметров ED в рабочем режиме устройства.
      /// Вызывает обновления всех кэшей репозиториев параметров и трендов (если нужно).
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void ParamsEDChanged(object sender, RTParamsEDArgs e)
      {
         // Packets received outside the Running regime are ignored entirely, and no trends are
         // updated.
         if (!e.paramsED.DeviceRegime.Equals(VDECommonInterface.RTOnlineDeviceRegimeStates.Running))
         {
            return;
         }

         // Binding is attempted on every Running packet until it succeeds. Then both repositories
         // get the phase order numbers once.
         if (!m_FamilyMetaData_Cache.IsPhaseDataChained && m_ED_Parameters_Repository.ChainPhasesByED(e.paramsED))
         {
            m_ED_Parameters_Repository.UpdatePhasesFrom(m_FamilyMetaData_Cache.ParameterPhaseChains);
            m_RTWelnozaTrends_Parameters_Repository.UpdatePhasesFrom(m_FamilyMetaData_Cache.ParameterPhaseChains);
         }

         // The return value is ignored; stale packets are simply not recorded.
         m_ED_Parameters_Repository.CreateNewEDLayer(e.paramsED);

         // Pulls trends when more than the period has passed since the last pull, or on every
         // Running packet when the session duration is zero or negative; with 60 s and a pull at
         // 10:00:00, a packet at 10:00:59 skips and one at 10:01:01 pulls.
         if (((DateTime.Now - m_TimeOfLastUpdate).TotalSeconds > m_UpdatePeriodInSec) || m_RTMachineNode.SeanceConfigDurationTime <= TimeSpan.Zero)  // Текущая сессия - независимый от времени анализ.
         {
            // Set before UpdateData so DataRequested reaches listeners while the session has no
            // trend times yet.
            m_RTWelnozaTrends_Parameters_Repository.RTWelnozaTrendsToCalculateAreRequested = true;
            m_RTWelnozaTrends_Parameters_Repository.UpdateData();
            // Stamped after the pull with local time, matching the DateTime.Now comparison above.
            m_TimeOfLastUpdate = DateTime.Now;
         }
      }


      /// <summary>
      /// Сдвигает время последнего обновления трендов назад, чтобы ускорить следующее обновление.
      /// </summary>
      public void ResetTime()  // В начале новой сессии.
      {
         // MinValue is skipped: no pull has happened yet, and AddSeconds with a negative value on
         // MinValue would throw.
         if (!m_TimeOfLastUpdate.Equals(DateTime.MinValue))
         {
            // Example: last pull at 10:00:00 and a reset at 10:00:20 give 09:58:55, so 85 s have
            // elapsed and with the default 60 s period the next Running packet pulls trends.
            m_TimeOfLastUpdate = m_TimeOfLastUpdate.AddSeconds(-65.0);
         }
      }


      public void ResetRepositories()
      {
         // Both repositories re-key from whatever FamilyMetaData currently holds and lose their
         // histories.
         m_ED_Parameters_Repository.Reset();
         m_RTWelnozaTrends_Parameters_Repository.Reset();
         // Forces phase binding to run again on the next Running packet; the chains themselves are
         // kept.
         m_FamilyMetaData_Cache.IsPhaseDataChained = false;
      }
      #endregion
      // ======================================

      #region === Поля ===

      /// <summary>
      /// Кэш таблицы для работы с семействами.
      /// </summary>
      private readonly FamilyMetaDataCache m_FamilyMetaData_Cache;


      /// <summary>
      /// Кэш параметров из потоков express-диагностики и кэш сцепленных фаз.
      /// </summary>
      private readonly ED_Parameters_Repository m_ED_Parameters_Repository;


      /// <summary>
      /// Кэш словаря параметров трендов для построения графиков.
      /// </summary>
      private readonly RTWelnozaTrends_Parameters_Repository m_RTWelnozaTrends_Parameters_Repository;


      /// <summary>
      /// Source of family metadata and of the session duration checked in ParamsEDChanged.
      /// </summary>
      private readonly RTMachineNode m_RTMachineNode;
      #endregion
      // ======================================
   }
}
