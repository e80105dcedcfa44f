/*
 * Editable point list of a machine model, chosen by PointsNode.NodeFactory in editing mode for the
 * machine models structure when the main channel type is not ETransImpulse. AddPoint builds a new
 * point node with one main channel, and DeletePoint only flags a node. Commit sends the unsaved
 * points of the current MachineModelDispatcher to the controller and reads back the saved set. It
 * then rebuilds the id and number maps from that set, reusing nodes that already exist. CommitAs
 * instead sends every point of the dispatcher to another machine model.
 */
using System;
using System.Collections.Generic;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDEHModel
{
	// EditPointsNode class
	public class EditPointsNode : PointsNode
	{
		// constructor
		internal EditPointsNode(FactoryStruct fstruct, PointsNode.NodeFactoryArgs args)
			: base(fstruct, args)
		{
		}

		#region public methods and properties

		// method to add point
		public override PointNode AddPoint(MachinePoint pointproperties)
		{
			PointDO plDO = new PointDO();
			plDO.Properties = (MachinePoint)pointproperties.Clone();
			((Description)plDO.Properties).Identifier = Guid.Empty;
			plDO.ModelPoint = new ModelPointDO();
			// Exactly one channel is added: tacho when the main type is Tacho, regime for every
			// other type.
			if (m_MainChannelType == ChannelTypes.Tacho)
			{
				TachoChannelDO channel = new TachoChannelDO();
				plDO.ModelPoint.Channels.Add(channel);
			}
			else
			{
				RegimeChannelDO channel = new RegimeChannelDO();
				plDO.ModelPoint.Channels.Add(channel);
			}
			PointNode.NodeFactoryArgs args = new PointNode.NodeFactoryArgs();
			args.MainChannelType = m_MainChannelType;
			args.ParentGuid = m_ParentGuid;
			args.ParentModel = m_ParentModel;
			args.PointDO = plDO;
			args.ChannelsArray = this.m_ChannelsArray;
			args.ParentMachineElement = m_ParentMachineElement;
			args.ParentMachineModelNode = m_ParentMachineModelNode;
			// The node is returned without being put in m_NodesArray or the number maps; Commit
			// rebuilds those from the points read back from the controller.
			return PointNode.NodeFactory(m_FStruct, args);
		}

		// method to delete point
		public override void DeletePoint(Guid pointid)
		{
			// Only the IsDeleted flag is set; the node stays in every map until Commit finds its
			// id missing from the reloaded points.
			if (m_NodesArray.ContainsKey(pointid))
				m_NodesArray[pointid].IsDeleted = true;
		}

		// method to commit as
		public override void CommitAs(Guid machineModelId)
		{
			// The as cast gives null for any other dispatcher type, and the next call then throws
			// NullReferenceException.
			MachineModelDispatcher mmodDisp = m_FStruct.CurrentNodeDispatcher as MachineModelDispatcher;

			PointsDO pnts = new PointsDO();
			pnts.Points = mmodDisp.GetAllPoints(m_MainChannelType);
			// Every point, not only unsaved ones, goes to the given model, with the flag true;
			// Commit passes false.
			m_Controller.SetMachineModelPoints(machineModelId, pnts, true);
		}


		// method to commit
		public override void Commit()
		{
			MachineModelDispatcher mmodDisp = m_FStruct.CurrentNodeDispatcher as MachineModelDispatcher;

			// get points to commit (all unsaved)
			PointDO[] pntToCommit = mmodDisp.GetPointsToCommit(m_MainChannelType);
			// With nothing unsaved, no controller call is made and all maps stay as they are.
			if (pntToCommit.Length == 0)
				return;
			PointsDO pnts = new PointsDO();
			pnts.Points = pntToCommit;
			// commit
			m_Controller.SetMachineModelPoints(m_ParentGuid, pnts, false);

			// refresh: delete old points except those which have been committed
			// get old points list
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			// Points are read back by main type; for a type other than Tacho or Regime the method
			// returns here, after saving but without clearing the dispatcher or rebuilding maps.
			PointDO[] loadedPnts;
			if (m_MainChannelType == ChannelTypes.Tacho)
				loadedPnts = m_Controller.GetTachoPoints(m_ParentGuid);
			else if (m_MainChannelType == ChannelTypes.Regime)
				loadedPnts = m_Controller.GetRegimePoints(m_ParentGuid);
			else
				return;
			// Indexed by identifier for the membership tests below; a repeated id in the loaded
			// data makes Add throw.
			Dictionary<Guid, PointDO> loadedMap = new Dictionary<Guid, PointDO>();
			for (int i = 0; i < loadedPnts.Length; i++)
				loadedMap.Add(loadedPnts[i].Properties.Identifier, loadedPnts[i]);

			// delete existing points
			mmodDisp.ClearPoints(m_MainChannelType);
			// remove non existing points
			List<Guid> pointsToDelete = new List<Guid>();
			List<int> pointsNumbers = new List<int>();
			// Ids are collected first and removed afterwards, because a Dictionary cannot be
			// changed while it is being enumerated.
			foreach (KeyValuePair<Guid, PointNode> pair in m_NodesArray)
				if (!loadedMap.ContainsKey(pair.Key))
				{
					pointsToDelete.Add(pair.Key);
					pointsNumbers.Add(pair.Value.Properties.Number);
				}
			for (int i = 0; i < pointsToDelete.Count; i++)
				this.m_NodesArray.Remove(pointsToDelete[i]);

			// create nodes for added points or update properties for existing points
			PointNode.NodeFactoryArgs pargs = new PointNode.NodeFactoryArgs();
			pargs.MainChannelType = m_MainChannelType;
			pargs.ParentGuid = m_ParentGuid;
			pargs.ParentModel = m_ParentModel;
			pargs.ChannelsArray = this.m_ChannelsArray;
			pargs.ParentMachineElement = m_ParentMachineElement;
			pargs.ParentMachineModelNode = m_ParentMachineModelNode;
			// pargs is reused, with only PointDO changed per new point; nodes that survive keep
			// their object and are reinitialized with the loaded data.
			for (int i = 0; i < loadedPnts.Length; i++)
			{
				if (m_NodesArray.ContainsKey(loadedPnts[i].Properties.Identifier))
					m_NodesArray[loadedPnts[i].Properties.Identifier].Reinitialize(Guid.Empty, loadedPnts[i]);
				else
				{
					pargs.PointDO = loadedPnts[i];
					PointNode newNode = PointNode.NodeFactory(m_FStruct, pargs);
					this.m_NodesArray.Add(loadedPnts[i].Properties.Identifier, newNode);
				}
			}
			// Both number maps are rebuilt from scratch to match m_NodesArray after the removals,
			// additions and reinitialization; Add throws if two points share a number.
			m_NodesArrayByNumbers.Clear();
			m_SortedByNumberNodesArray.Clear();
			// Ends as the smallest point number, e.g. numbers 5, 2, 9 give 2, or -1 when no point
			// remains.
			m_FirstPointNumber = -1;
			foreach (KeyValuePair<Guid, PointNode> pair in m_NodesArray)
			{
				if (m_FirstPointNumber == -1 || m_FirstPointNumber > pair.Value.Properties.Number)
					m_FirstPointNumber = pair.Value.Properties.Number;
				m_NodesArrayByNumbers.Add(pair.Value.Properties.Number, pair.Value);
				m_SortedByNumberNodesArray.Add(pair.Value.Properties.Number, pair.Value);
			}
			// Raised last, once every map has been rebuilt.
			mmodDisp.PointsChangedEvent();
		}

		#endregion
	} // class
} // namespace
