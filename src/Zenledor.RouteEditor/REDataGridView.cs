/*
 * Defines cancellable validation data and key data for sub-rows inside a grid cell, and a
 * DataGridView subclass that makes its protected scroll bars public and carries three sub-cell
 * events. The grid never raises these events itself. Outside code raises them through the public
 * Notify methods, passing its own sender and arguments. For validation, that code reads Cancel
 * back from the same arguments once the handlers return.
 */
using System;
using System.Windows.Forms;
using Zenledor.DomainObjects;
using System.Drawing.Imaging;

namespace Zenledor.RouteEditor
{
	internal class DataGridViewSubCellValidatingEventArgs: System.ComponentModel.CancelEventArgs
	{
		private int m_ColumnIndex;
		private int m_RowIndex;
		private int m_SubRowIndex;
		private object m_FormattedValue;

		/// <summary>
		/// Cancel starts as false, so validation passes unless a handler sets it.
		/// </summary>
		public DataGridViewSubCellValidatingEventArgs(int columnIndex, int rowIndex,
			int subRowIndex, object formattedValue):
			base(false)
		{
			m_ColumnIndex = columnIndex;
			m_RowIndex = rowIndex;
			m_SubRowIndex = subRowIndex;
			m_FormattedValue = formattedValue;
		}

		public int ColumnIndex
		{
			get
			{
				return m_ColumnIndex;
			}
		}
		public int RowIndex
		{
			get
			{
				return m_RowIndex;
			}
		}
		public int SubRowIndex
		{
			get
			{
				return m_SubRowIndex;
			}
		}
		public object FormattedValue
		{
			get
			{
				return m_FormattedValue;
			}
		}
	}

	internal class DataGridViewSubCellKeyEventArgs: KeyEventArgs
	{
		private int m_SubRowIndex;
		public DataGridViewSubCellKeyEventArgs(Keys keyData, int subRowIndex):
			base(keyData)
		{
			m_SubRowIndex = subRowIndex;
		}
		public int SubRowIndex
		{
			get
			{
				return m_SubRowIndex;
			}
		}
	}

	// Primary role of that class - expose some protected properties & methods
	internal class REDataGridView: DataGridView
	{
		/// <summary>
		/// new hides the protected base property with a public one that returns the same scroll
		/// bar, and Browsable(false) keeps it out of the designer's property grid.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public new System.Windows.Forms.ScrollBar VerticalScrollBar
		{
			get
			{
				return base.VerticalScrollBar;
			}
		}
		
		[System.ComponentModel.Browsable(false)]
		public new System.Windows.Forms.ScrollBar HorizontalScrollBar
		{
			get
			{
				return base.HorizontalScrollBar;
			}
		}

		private DataGridViewSubCellValidatingEventHandler subCellValidating;
		/// <summary>
		/// Does nothing when no handler is attached, which leaves e.Cancel false for the caller.
		/// </summary>
		public void NotifySubCellValidating(
			object sender, DataGridViewSubCellValidatingEventArgs e)
		{
			if (subCellValidating != null)
				subCellValidating(sender, e);
		}
		[System.ComponentModel.Browsable(true)]
		public event DataGridViewSubCellValidatingEventHandler SubCellValidating
		{
			add 
			{
				this.subCellValidating += value;
			}
			remove 
			{
				this.subCellValidating -= value;
			}
		}

		private DataGridViewSubCellKeyEventHandler subCellKeyDown;
		public void NotifySubCellKeyDown(object sender, DataGridViewSubCellKeyEventArgs e)
		{
			if (subCellKeyDown != null)
				subCellKeyDown(sender, e);
		}
		[System.ComponentModel.Browsable(true)]
		public event DataGridViewSubCellKeyEventHandler SubCellKeyDown
		{
			add 
			{
				this.subCellKeyDown += value;
			}
			remove 
			{
				this.subCellKeyDown -= value;
			}
		}

		/// <summary>
		/// Fires only when NotifyCurrentSubCellChanged is called; nothing in this class raises it
		/// on its own.
		/// </summary>
		private System.EventHandler currentSubCellChanged;
		public void NotifyCurrentSubCellChanged(object sender, EventArgs e)
		{
			if (currentSubCellChanged != null)
				currentSubCellChanged(sender, e);
		}
		[System.ComponentModel.Browsable(true)]
		public event EventHandler CurrentSubCellChanged
		{
			add 
			{
				this.currentSubCellChanged += value;
			}
			remove 
			{
				this.currentSubCellChanged -= value;
			}
		}
	}
}
