/*
 * An undo/redo step that restores the transducer settings of one channel slot, chosen by channel
 * index, across every point of a route list at once. The constructor snapshots the model,
 * identifier, sensitivity, offset and serial number of one channel. Undo swaps that snapshot with
 * the channel's current values and writes the old values into the channel at the same index of
 * every point, so the same call serves as Redo.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zenledor.DomainObjects;

namespace Zenledor.RouteEditor
{
	#region Point Parameters

	#region Local commands

	internal class UndoRedoEditSameTransducerOp: UndoRedoEditDataOp
	{
		class TransduserData
		{
			public TransducerModel TransducerModel;
			public Guid Identifier;
			public float Sensitivity;
			public float Offset;
			public string SerialNumber;
		}

		private REChannelDO m_Channel;
		private int m_IndexOfChannel;
		private TransduserData m_TransduserData;

		public UndoRedoEditSameTransducerOp(DataGridView grid, List<REPointDO> list, 
			int indexOfPoint, REChannelDO channel, int chIdx):
			base(grid, list, indexOfPoint)
		{
			m_Channel = channel;
			m_IndexOfChannel = chIdx;
			// The values captured here are what the first Undo writes back.
			m_TransduserData = GetCurrentTransduserData();
		}

		public override void Undo()
		{
			// Ends any open cell edit before the data changes underneath the grid.
			m_Grid.EndEdit();
			m_Grid.NotifyCurrentCellDirty(false);

			TransduserData tmpTransduserData = m_TransduserData;
			// This is a swap: the current values become the snapshot for the next call, which is
			// why Redo just calls Undo. It works as a toggle only while m_Channel is one of the
			// channels written below.
			m_TransduserData = GetCurrentTransduserData();
			SetTransduserDataToAllChannel(tmpTransduserData);
			RouteEditor.InvalidateTransduserData(m_Grid);
			m_Grid.InvalidateRow(m_IndexOfPoint);
			m_Grid.CurrentCell = m_Grid[0, m_IndexOfPoint];
		}

		private static void SetTransduserDataToChannel(TransduserData transduserData, REChannelDO channel)
		{
			if (channel != null)
			{
				if (transduserData != null)
				{
					// A missing Transducer is created before the values are copied in; a null
					// snapshot instead removes the transducer from the channel.
					if (channel.TransducerProps == null)
						channel.TransducerProps = new Transducer();
					channel.TransducerProps.Model = transduserData.TransducerModel;
					((Description)channel.TransducerProps).Identifier = transduserData.Identifier;
					channel.TransducerProps.Sensitivity = transduserData.Sensitivity;
					channel.TransducerProps.Offset = transduserData.Offset;
					channel.TransducerProps.SerialNumber = transduserData.SerialNumber;
				} else
					channel.TransducerProps = null;
			}
		}

		private void SetTransduserDataToAllChannel(TransduserData transduserData)
		{
			foreach (REPointDO point in m_RoutePoints)
			{
				REChannelDO channel = RouteEditor.GetChannelOfPoint(point, m_IndexOfChannel);
				if (channel != null)
				{
					SetTransduserDataToChannel(transduserData, channel);
				}
			}
		}

		public override void Redo()
		{
			Undo();
		}

		private TransduserData GetCurrentTransduserData()
		{
			if (m_Channel != null && m_Channel.TransducerProps != null)
			{
				TransduserData res = new TransduserData();
				res.TransducerModel = m_Channel.TransducerProps.Model;
				res.Identifier = ((Description)m_Channel.TransducerProps).Identifier;
				res.Sensitivity = m_Channel.TransducerProps.Sensitivity;
				res.Offset = m_Channel.TransducerProps.Offset;
				res.SerialNumber = m_Channel.TransducerProps.SerialNumber;

				return res;
			}
			return null;
		}
	}

	#endregion
	#endregion
}
