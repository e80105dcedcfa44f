/*
 * Shows the long-signal points of one machine, built with the LongSignal flag in analysis mode. It
 * works on the point maps filled by PointsNode's constructor. DeletePoint removes a point through
 * the controller's DeleteLSPoint, then from every local map, renumbering the remaining order
 * numbers. RenamePoint edits a point's name through the current dispatcher and sends it to the
 * controller.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDEHModel
{
	// LongSignalPointsNode class
	public class LongSignalPointsNode : PointsNode
	{
		/// <summary>
		/// Static, so all instances of this class share one Identifier.
		/// </summary>
		private static readonly Guid s_Identifier = new Guid("C38992B2-82FE-4f32-A1E0-8F7E5C91C86A");
		private readonly MachineNode m_ParentMachine;

		// constructor
		internal LongSignalPointsNode(FactoryStruct fstruct, PointsNode.NodeFactoryArgs args)
			: base(fstruct, args)
		{
			// The machine from the factory args is both ParentNode and the base of FullPath; a
			// null machine makes FullPath throw NullReferenceException.
			this.m_ParentMachine = args.ParentMachine;
		}


		#region public methods and properties

		public override Guid Identifier { get { return LongSignalPointsNode.s_Identifier; } }
		public override StructNode ParentNode { get { return this.m_ParentMachine; } }
		public override string NodeName { get { return ResourceLoaderStr.GetString("LongSignalsNodeName"); } }
		public override object NodeIcon { get { return ResourceLoaderGra.GetGraphics(this.IconName); } }
		public override string IconName { get { return "LongSignals"; } }
		public override string FullPath
		{
			// Machine path, one backslash, then the localized name: a parent path A\B yields A\B\
			// plus the node name.
			get { return String.Format("{0}\\{1}", this.ParentMachine.FullPath, this.NodeName); }
		}

		public MachineNode ParentMachine { get { return this.m_ParentMachine; } }

		// method to delete point
		public override void DeletePoint(Guid pointid)
		{
			// Ids not held here are ignored, so repeating a delete has no effect.
			if (!this.m_NodesArray.ContainsKey(pointid))
				return;
			// get point
			PointNode node = this.m_NodesArray[pointid];
			node.IsDeleted = true;
			// The controller is called before the maps change; an exception there leaves the maps
			// as they were, with the node already flagged.
			m_Controller.DeleteLSPoint(this.m_ParentMachine.Identifier, pointid);
			// delete node
			this.m_NodesArray.Remove(pointid);
			// The number maps use the point number as key, taken from the node fetched above
			// rather than from the id.
			this.m_NodesArrayByNumbers.Remove(node.Properties.Number);
			this.m_SortedByNumberNodesArray.Remove(node.Properties.Number);
			ChannelsNode chans = node.ModelPoint.Channels;
			// Channels of the removed point leave the channel map shared with the other point
			// nodes; ids not present are skipped.
			foreach (KeyValuePair<Guid, ChannelNode> pair in chans)
				if (this.m_ChannelsArray.ContainsKey(pair.Key))
					this.m_ChannelsArray.Remove(pair.Key);
			int orderDeleted = node.Properties.OrderNumer;
			// Reset and recomputed as the smallest remaining number, or left at -1 when the list
			// is now empty.
			this.m_FirstPointNumber = -1;
			foreach (KeyValuePair<int, PointNode> pair in this.m_NodesArrayByNumbers)
			{
				if (this.m_FirstPointNumber == -1 || this.m_FirstPointNumber > pair.Key)
					this.m_FirstPointNumber = pair.Key;
				// Closes the gap in order numbers, e.g. orders 1, 2, 3 with 1 deleted become 1, 2.
				if (pair.Value.Properties.OrderNumer >= orderDeleted)
					pair.Value.Properties.OrderNumer--;
			}
		}

		// method to edit point
		public void RenamePoint(Guid pointid, string newName)
		{
			// A dispatcher that is not a MachinePointsDispatcher makes the cast throw; an unknown
			// point id changes nothing.
			PointDO plDO = ((MachinePointsDispatcher)m_FStruct.CurrentNodeDispatcher).GetPoint(pointid);
			if (plDO == null)
				return;
			ModelPointProperties mp = plDO.ModelPoint.Properties;
			mp.Name = newName;
			// Assigning the properties back works whether ModelPointProperties is a struct or a
			// class, and the complete point then goes to the controller.
			plDO.ModelPoint.Properties = mp;
			m_Controller.SetORTPoint(plDO);
		}

		#endregion
	} // class
} // namespace
