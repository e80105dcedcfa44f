/*
 * Fills a reused COM orbit dictionary from an OrbitTransferDO and loads it into an orbit view
 * object. LoadOrbit does nothing when the given descriptor equals the last one loaded. Otherwise
 * it creates the dictionary and its point and wave property objects once, then fills them in
 * order: point and channel directions, wave properties, the two wave arrays, then rotation (sync
 * and run-speed) data, and finally hands the whole orbit to the view. Clear forgets the loaded
 * descriptor and removes the view's data.
 */
namespace Zenledor.VDECompare {
	using System;
	using VD = Zenledor.DomainObjects;
	using System.Runtime.InteropServices;

	using VD_DO=VO_DataObjects;
	using VD_VOD=VO_DomainObjects;

	/// <summary>
	/// Summary description for OVODataLoader.
	/// </summary>
	class OVODataLoader {
		/// <summary>
		/// The != in LoadOrbit is the overloaded OrbitDescriptor operator, so it compares both wave
		/// ids and the data source by value, not by reference.
		/// </summary>
		private OrbitDescriptor m_LoadedOD = new OrbitDescriptor();
		private VD_VOD.IAstdDict_Orbit2 m_orbit;
		
		public void LoadOrbit(OrbitTransferDO odo, ASTD_OVOLib.IAstd_OrbitViewObject ovo) {
			if (m_LoadedOD==null || odo.OrbitDescriptor!=m_LoadedOD) {
				m_LoadedOD=odo.OrbitDescriptor;
				if (m_orbit==null) {
					m_orbit=new VD_VOD.CoAstdDict_Orbit();
					VD_VOD.IAstdDict_PointProp2 pointProp=new VD_VOD.CoAstdDict_PointProp();
					m_orbit.Point=pointProp;
					VD_VOD.IAstdDict_WaveProp2 waveProp=new VD_VOD.CoAstdDict_WaveProp();
					m_orbit.WaveProperties=waveProp;
				}
					
				// Maps view slot to transfer-object channel index: slot 0 gets the out channel and
				// slot 1 the in channel. InitOvoPoint fills it and LoadOvoWaveData reuses it, so
				// directions and wave data follow the same order.
				int[] channels=new int[2];
				
				InitOvoPoint((VD_VOD.IAstdDict_PointProp2)m_orbit.Point, odo, ref channels);
				
				InitOvoWave((VD_VOD.IAstdDict_WaveProp2)m_orbit.WaveProperties, odo);
				LoadOvoWaveData(m_orbit, odo, channels);
				LoadOvoSyncWaveData(m_orbit, odo);

				ASTD_OVOLib.IOrbitVO_Data vData=ovo.Data();
				// Load runs only after every part of the orbit is filled, and the data interface's
				// COM reference is released right after.
				vData.Load(m_orbit);
                Marshal.ReleaseComObject(vData);
			}	
		}

		public void Clear(ASTD_OVOLib.IAstd_OrbitViewObject ovo) {
			m_LoadedOD=null;
			ASTD_OVOLib.IOrbitVO_Data vData=ovo.Data();
			vData.Remove();
			Marshal.ReleaseComObject(vData);
		}

		private void InitOvoPoint(VD_VOD.IAstdDict_PointProp2 pointProp, OrbitTransferDO odo, ref int[] channels) {
			pointProp.Channels=2;

			VD_VOD.IAstdDict_Description description=(VD_VOD.IAstdDict_Description)pointProp.Description;
			description.Name=odo.Point.MachinePoint.Name;
			description.VisibleName=odo.Point.MachinePoint.Comments;
			description.Ident=odo.Point.MachinePoint.Number;
			pointProp.PointNumber=odo.Point.MachinePoint.Number;
			pointProp.Suffix=odo.Point.ModelPointProperties.Suffix;
			
			// The defaults keep the transfer order when neither channel has a recognized
			// direction. Example: channel 0 Vertical and channel 1 Horizontal give channels {1,
			// 0}. If both are Horizontal, out becomes 1 and in stays 1, so both slots use channel
			// 1.
			int outChannel=0;
			int inChannel=1;

			for (int i=0; i<2; i++) {
				switch (odo.Channels[i].Properties.Direction) {
					case VD.DirectionTypes.Horizontal:
						outChannel=i;
						break;
					case VD.DirectionTypes.Vertical:
						inChannel=i;
						break;
					case VD.DirectionTypes.Axial1:
						outChannel=i;
						break;
					case VD.DirectionTypes.Axial2:
						inChannel=i;
						break;
				}			
			}

			channels[0]=outChannel;
			channels[1]=inChannel;

			// Slot i gets the direction and angle of the channel mapped to it, so the view's order
			// can differ from the transfer object's.
			for (int i=0; i<2; i++) {
				VD_VOD.IEN_DIRECTION_TYPES ovoDir=pointProp.get_Direction(i);				
				ovoDir.OLE_SetValue((uint)odo.Channels[channels[i]].Properties.Direction);
				pointProp.set_Angle(i ,(ushort)odo.Channels[channels[i]].Properties.Angle);
			}
		}

		private void InitOvoWave(VD_VOD.IAstdDict_WaveProp2 waveProp, OrbitTransferDO odo) {
			// Frequencies, sample count and unit come from the transfer object's channel 0 alone,
			// not from the mapped channel, and apply to both slots.
			waveProp.HighFrequency=odo.Channels[0].Wave.Properties.HighFrequency;
			waveProp.LowFrequency=odo.Channels[0].Wave.Properties.LowFrequency;
			waveProp.Samples=odo.Channels[0].Wave.Properties.Samples;
			
			VD_VOD.IEN_UNIT_TYPES unitType=(VD_VOD.IEN_UNIT_TYPES)waveProp.UnitType;
			unitType.OLE_SetValue((uint)odo.Channels[0].Wave.Properties.UnitType);
			
		}

		private void LoadOvoWaveData(VD_VOD.IAstdDict_Orbit2 ovoOrbit, OrbitTransferDO odo, int[] channels) {
			for (int i=0; i<2; i++) {			

				VD_VOD.IAstdDict_DataAttributes attr=new VD_VOD.CoAstdDict_DataAttributes();
				attr.DataTime=odo.DateTime;

				VD_VOD.IAstdDict_DataArray2 ovoArray=new VD_VOD.CoAstdDict_DataArray();
				ovoArray.Attributes=attr;
				float[] waveData=odo.Channels[channels[i]].Wave.WaveData.AsFloat;
				// Passing waveData[0] by ref hands the array's start to the COM call along with
				// its length, so the wave data must hold at least one sample.
				ovoArray.SetDataFloat(waveData.Length, ref waveData[0]);
				// Wave data slots are numbered from 1, so slot i goes to index i+1.
				ovoOrbit.set_WaveData(i+1, ovoArray);
			}
		}

		private void LoadOvoSyncWaveData(VD_VOD.IAstdDict_Orbit2 ovoOrbit, OrbitTransferDO odo) {
			VD_DO.AstdCommon_ObjectRefArray_DO vaArray=new VD_DO.AstdCommon_ObjectRefArray_DO();
			VD_DO.IAstdCommon_ObjectRefArray vArray=vaArray as VD_DO.IAstdCommon_ObjectRefArray;

			// Sync indices start at 1 and advance only for rotations that have sync wave data.
			// Example: with three rotations where only the second and third have it, these get
			// indices 1 and 2.
			int cnt = 1;
			foreach (WaveOrbitTransferBaseDO.RotationInfo rotationInfo in odo.RotationInfoCollection) {
                VD_VOD.IAstdDict_Description ovoDescription=new VD_VOD.CoAstdDict_Description();
                ovoDescription.Ident=rotationInfo.RotationNumber;
                ovoDescription.Name=rotationInfo.RotationName;
                ovoDescription.VisibleName=rotationInfo.RotationName;
				
				VD_VOD.IAstdDict_ParamProp ovoParamProp=new VD_VOD.CoAstdDict_ParamProp();
				ovoParamProp.Description=ovoDescription;
				
				VD_VOD.IAstdDict_Parameter ovoParam=new VD_VOD.CoAstdDict_Parameter();
				ovoParam.ParamProperties=ovoParamProp;
				ovoParam.ParamData=rotationInfo.RotationValue;
				if (rotationInfo.SynchroWaveData!=null) {
					VD_VOD.IAstdDict_SynhroWave_Data ovoSynchroWaveData = new VD_VOD.CoAstdDict_SynhroWave_Data();
					ovoSynchroWaveData.TachoNum	=rotationInfo.RotationNumber;
					ovoSynchroWaveData.Resolution = (int)rotationInfo.SynchroWaveData.Resolution;

					VD_DO.IntArray synchroWaveValues=new VD_DO.IntArray();
					VD_VOD.IOLEIntArray olesynchroWaveValues = synchroWaveValues as VD_VOD.IOLEIntArray;
					LoadUIntArray(rotationInfo.SynchroWaveData.Values, olesynchroWaveValues);
					ovoSynchroWaveData.Val=olesynchroWaveValues;

				    ovoOrbit.set_SyncData(cnt++, ovoSynchroWaveData);
                }
				// Every rotation becomes a run-speed parameter, whether or not it has sync data.
				vArray.Add(ovoParam);
            }
			// Run speeds are set only when at least one rotation exists; otherwise they are
			// cleared, so the reused orbit keeps none of the earlier orbit's.
			if (vArray.GetCount() > 0) {
				ovoOrbit.RunSpeedsData=vaArray;
			} else {
				ovoOrbit.RunSpeedsData=null;
			}
		}

		/// <summary>
		/// Empties the target, then appends the values in source order.
		/// </summary>
		private static void LoadFloatArray(Single[] source, VD_VOD.IOLEFloatArray target) {
			target.OLE_Alloc(0);
			target.OLE_SetAutoExpandDelta(source.Length);
			foreach (float val in source) {
				Single sVal=(Single)val;
				target.OLE_Add(sVal);
			}
		}

		private static Single[] SaveFloatArray(VD_VOD.IOLEFloatArray source) {
			int cnt=source.OLE_GetCount();
			Single[] target=new Single[cnt];
			for (int i=0; i<cnt; i++) {
				target[i]=source.OLE_GetAt(i);
			}
			return target;
		}

		private static void LoadUIntArray(UInt32[] source, VD_VOD.IOLEIntArray target) {
			target.OLE_Alloc(0);
			target.OLE_SetAutoExpandDelta(source.Length);
			foreach (UInt32 val in source) {
				target.OLE_Add(val);
			}
		}

		private static UInt32[] SaveUIntArray(VD_VOD.IOLEIntArray source) {
			int cnt=source.OLE_GetCount();
			UInt32[] target=new UInt32[cnt];
			for (int i=0; i<cnt; i++) {
				target[i]=source.OLE_GetAt(i);
			}
			return target;
		}

	}
}
