using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;
using System.Windows.Forms;

namespace Zenledor.RouteEditor
{
    /// <summary>
    /// Класс реализует базовый функционал для операций откат-повтор.
    /// </summary>
    abstract class BaseUndoRedoOp
    {
        #region Ctor

        /// <summary>
        /// Ctor
        /// </summary>
        protected BaseUndoRedoOp() {        }

        #endregion

        #region IELUndoRedo interface

        /// <summary>
        /// Метод отката операции.
        /// </summary>
        public abstract void Undo();

        /// <summary>
        /// Метод восстановления операции.
        /// </summary>
        public abstract void Redo();

        /// <summary>
        /// Единичное выполнение операции.
        /// </summary>
        public virtual void Execute()
        {
            // The first application and every repeat go through Redo.
            this.Redo();
        }
        #endregion

        /// <summary>
        /// Метод обновления высоты строки.
        /// </summary>
        /// <param name="grid">DataGridView таблица.</param>
        /// <param name="index">int индекс строки.</param>
        /// <param name="updateToEnd">bool будет ли производиться обновление до конца.</param>
        protected void UpdateRowHeightInfo(DataGridView grid, int index, bool updateToEnd)
        {
            // An index one past the end, as after removing the last row, moves onto the new last
            // row. Example: 5 rows and index 5 give 4. With no rows left, -1 is passed.
            if(index >= grid.RowCount)
                index--;
            if(index >= 0)
                grid.UpdateRowHeightInfo(index, updateToEnd);
            else
               grid.UpdateRowHeightInfo(-1, false);
        }
    }

    /// <summary>
    /// Класс реализует функционал отката/повтора перемещения строк.
    /// </summary>
    sealed class UndoRedoMoveOp : BaseUndoRedoOp
    {
        /// <summary>
        /// Rows are swapped, not shifted, so Undo swaps the same two positions back. The list and
        /// the grid rows stay in the same order.
        /// </summary>
        private DataGridView grid;
        private List<REPointDO> list;
        private int oldIndex;
        private int newIndex;

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="grid">DataGridView таблица.</param>
        /// <param name="list">IList список строк.</param>
        /// <param name="oldIndex">int исходный индекс перемещения.</param>
        /// <param name="newIndex">int требуемый индекс перемещения.</param>
        public UndoRedoMoveOp
        (
            DataGridView grid, 
            List<REPointDO> list, 
            int oldIndex,
            int newIndex
        )
        {
            this.grid = grid;
            this.list = list;
            this.oldIndex = oldIndex;
            this.newIndex = newIndex;
        }

        #region IELUndoRedo interface

        /// <summary>
        /// ELUndoRedo:Undo метод отката операции.
        /// </summary>
        public override void Undo()
        {
            this.Move(this.newIndex, this.oldIndex);
        }

        /// <summary>
        /// ELUndoRedo:Redo метод повторения операции.
        /// </summary>
        public override void Redo()
        {
            this.Move(this.oldIndex, this.newIndex);
        }
        #endregion

        /// <summary>
        /// Перемещение:
        /// </summary>
        /// <param name="oldIndex">int исходный индекс перемещения.</param>
        /// <param name="newIndex">int требуемый индекс перемещения.</param>
        private void Move(int oldIndex, int newIndex)
        {
            // Clears the current cell's dirty state before the rows under it change.
            this.grid.NotifyCurrentCellDirty(false);
	        REPointDO obj = this.list[oldIndex];
	        this.list[oldIndex] = this.list[newIndex];
	        this.list[newIndex] = obj;
	        UpdateRowHeightInfo(this.grid, oldIndex, false);
	        UpdateRowHeightInfo(this.grid, newIndex, false);
            // The selection follows the moved point.
            this.grid.CurrentCell = grid[0, newIndex];
            this.grid.Invalidate(); 
        }
    }

    /// <summary>
    /// Класс реализует функционал отката/повтора добавления новых записей.
    /// </summary>
    sealed class UndoRedoAddOp : BaseUndoRedoOp
    {
        private DataGridView grid;
        private List<REPointDO> list;
        private int index;
        private List<REPointDO> newPoints;

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="grid">DataGridView таблица.</param>
        /// <param name="list">IList список строк.</param>
        /// <param name="newPoints">IList список новых строк.</param>
        public UndoRedoAddOp
        (
            DataGridView grid,
            List<REPointDO> list,
            List<REPointDO> newPoints
        )
        {
            this.grid = grid;
            this.list = list;
            // Built after the new points are appended, so they occupy the tail. Example: 12 points
            // with 3 new give index 9.
            this.index = list.Count - newPoints.Count;
            this.newPoints = newPoints;
        }

        #region IELUndoRedo interface

        /// <summary>
        /// ELUndoRedo:Undo метод отката операции.
        /// </summary>
        public override void Undo()
        {
            this.grid.NotifyCurrentCellDirty(false);
            this.grid.CurrentCell = grid[0, this.index];
            this.list.RemoveRange(this.index, this.newPoints.Count);
            // The grid row count follows the list, which loses exactly newPoints.Count entries.
            this.grid.RowCount -= this.newPoints.Count;
            UpdateRowHeightInfo(this.grid, this.index, true);      
            this.grid.Invalidate();
        }

        /// <summary>
        /// ELUndoRedo:Redo метод повторения операции.
        /// </summary>
        public override void Redo()
        {
            this.grid.NotifyCurrentCellDirty(false);   
            // The points are restored at the same position, which matches only if the list has the
            // same length as when they were removed.
            this.list.InsertRange(this.index, this.newPoints);
            this.grid.RowCount = this.list.Count;
            this.grid.CurrentCell = grid[0, this.index];
            this.grid.Invalidate(); 
        }
        #endregion
    }

    /// <summary>
    /// Класс реализует функционал отката/повтора удаления записи.
    /// </summary>
    sealed class UndoRedoDeleteOp : BaseUndoRedoOp
    {
        /// <summary>
        /// The deleted point is kept so Undo can put the same object back at the same index.
        /// </summary>
        private DataGridView grid;
        private List<REPointDO> list;
        private int index;
        private REPointDO item;

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="grid">DataGridView таблица.</param>
        /// <param name="list">IList список строк.</param>
        /// <param name="index">int индекс строки для добаления.</param>
        public UndoRedoDeleteOp
        (
            DataGridView grid,
            List<REPointDO> list,
            int index
        )
        {
            this.grid = grid;
            this.list = list;
            this.index = index;
	        this.item = list[index];
        }

        #region IELUndoRedo interface

        /// <summary>
        /// ELUndoRedo:Undo метод отката операции.
        /// </summary>
        public override void Undo()
        {
            this.grid.NotifyCurrentCellDirty(false);
            this.list.Insert(this.index, this.item);
            // One grid row is inserted per list item, so the grid and list counts stay equal.
            this.grid.Rows.Insert(this.index, 1);
            UpdateRowHeightInfo(this.grid, this.index, false);
            this.grid.CurrentCell = this.grid[0, this.index];
            this.grid.Invalidate();
        }

        /// <summary>
        /// ELUndoRedo:Redo метод повторения операции.
        /// </summary>
        public override void Redo()
        {
            this.grid.NotifyCurrentCellDirty(false);
	        // Recaptured on every Redo, so Undo re-inserts whatever object this Redo removed.
	        this.item = this.list[this.index];
            this.grid.CurrentCell = grid[0, this.index];
            this.list.RemoveAt(this.index);
            this.grid.Rows.RemoveAt(this.index);
	        UpdateRowHeightInfo(this.grid, this.index, false);
            this.grid.Invalidate();
        }
        #endregion
    }

    /// <summary>
    /// Класс реализует функционал отката/повтора создания точек синхронизации.
    /// </summary>
    class UndoRedoMakeSyncOp : BaseUndoRedoOp
    {
        /// <summary>
        /// Making a sync merges the point at index2 into the point at index1. Point1's first
        /// channel gets a sync channel copied from point2, and point2 is removed from the list and
        /// the grid.
        /// </summary>
        private DataGridView grid;
        protected List<REPointDO> list;
        protected int index1;
        protected int index2;
        protected REPointDO point1;
        protected REPointDO point2;
        protected bool isSameTransdusersMode;

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="grid">DataGridView таблица.</param>
        /// <param name="list">IList список строк.</param>
        /// <param name="index1">int индекс точки измерения.</param>
        /// <param name="index2">int индекс ссылаемой точки.</param>
        /// <param name="isSameTransdusersMode">bool - находится редактор в однопреобразводетельном режиме или нет.</param>
        public UndoRedoMakeSyncOp
        (
            DataGridView grid,
            List<REPointDO> list,
            int index1,
            int index2,
            bool isSameTransdusersMode
        )
        {
            this.grid = grid;
            this.list = list;
            this.index1 = index1;
            this.index2 = index2;
            this.isSameTransdusersMode = isSameTransdusersMode;
        }

        #region IELUndoRedo interface

        /// <summary>
        /// ELUndoRedo:Undo метод отката операции.
        /// </summary>
        public override void Undo()
        {
            this.grid.NotifyCurrentCellDirty(false);
	        // Undo leaves point1 with no sync channel, whatever it held before Redo.
	        if(this.point1 != null &&
		        this.point1.PointChannels != null &&
		        this.point1.PointChannels.Count > 0 && 
                this.point1.PointChannels[0] != null)
                    this.point1.PointChannels[0].SyncChannelDO = null;

            // Point2 goes back to index2. This assumes the list has not changed since Redo.
            this.list.Insert(this.index2, this.point2);
            this.grid.Rows.Insert(this.index2, 1);
	        UpdateRowHeightInfo(this.grid, this.index1, false);
            UpdateRowHeightInfo(this.grid, this.index2, false);
            this.grid.CurrentCell = grid[0, this.index1];
            this.grid.Invalidate();
        }

        /// <summary>
        /// ELUndoRedo:Redo метод повторения операции.
        /// </summary>
        public override void Redo()
        {
            this.grid.NotifyCurrentCellDirty(false);
	        // Both points are read at Redo time, so Undo restores the objects this Redo used.
	        this.point1 = this.list[this.index1];
            this.point2 = this.list[this.index2];
	        // The link is built only when both points have a first channel. Point2 is removed
	        // either way.
	        if(this.point1 != null &&
		        this.point1.PointChannels != null &&
		        this.point1.PointChannels.Count > 0 && 
                this.point1.PointChannels[0] != null &&
                this.point2 != null &&
                this.point2.PointChannels != null &&
                this.point2.PointChannels.Count > 0 && 
                this.point2.PointChannels[0] != null)
            {
                List<Transducer> transdusers = null;
                if (this.isSameTransdusersMode)
                 transdusers = RouteEditor.GetMaxSampleTransdusers(this.list);

                this.point1.PointChannels[0].SyncChannelDO = new RESyncChannelDO();
		        this.point1.PointChannels[0].SyncChannelDO.ChannelProps = this.point2.PointChannels[0].ChannelProps;
		        this.point1.PointChannels[0].SyncChannelDO.ParentModelPoint = this.point2.ModelPointProps;
		        this.point1.PointChannels[0].SyncChannelDO.ParentPointID = this.point2.PointID;
		        this.point1.PointChannels[0].SyncChannelDO.AdditionalParentPointID = this.point2.AdditionalID;
		        this.point1.PointChannels[0].SyncChannelDO.ParentMachineModelElement = this.point2.ParentMachineModelElement;
                this.point1.PointChannels[0].SyncChannelDO.TransducerProps = this.point2.PointChannels[0].TransducerProps;
                // In same-transducer mode, the second entry of the shared sample transducers
                // replaces point2's transducer when there is more than one.
                if(this.isSameTransdusersMode && transdusers != null && transdusers.Count > 1)
                    this.point1.PointChannels[0].SyncChannelDO.TransducerProps = transdusers[1];

	        }
	        // Heights and the current cell are set on index1 before point2's row is removed.
	        UpdateRowHeightInfo(this.grid, this.index1, false);
            this.grid.CurrentCell = grid[0, this.index1];
            this.list.RemoveAt(this.index2);
            this.grid.Rows.RemoveAt(this.index2);
	        UpdateRowHeightInfo(this.grid, this.index2, false);
            this.grid.Invalidate();
        }
        #endregion
    }

    /// <summary>
    /// Класс реализует функционал отката/повтора разрыва точек синхронизации.
    /// </summary>
    class UndoRedoBreakSyncOp : UndoRedoMakeSyncOp
    {
        /// <summary>
        /// Breaking a sync is Make-sync run backwards: Redo rebuilds the referenced point and calls
        /// base.Undo, while Undo calls base.Redo. In same-transducer mode this field keeps the sync
        /// transducer so Undo can put it back after the re-link.
        /// </summary>
        private Transducer orphanTransduser;

        /// <summary>
        /// Ctor
        /// </summary>
        /// /// <param name="grid">DataGridView таблица.</param>
        /// <param name="list">IList список строк.</param>
        /// <param name="index1">int индекс точки измерения.</param>
        /// <param name="index2">int индекс ссылаемой точки.</param>
        /// <param name="isSameTransdusersMode">bool - находится редактор в однопреобразводетельном режиме или нет.</param>
        public UndoRedoBreakSyncOp
        (
            DataGridView grid,
            List<REPointDO> list,
            int index1,
            int index2,
            bool isSameTransdusersMode
        )
            :   base(grid, list, index1, index2, isSameTransdusersMode)
        {
        }

        #region IELUndoRedo interface

        /// <summary>
        /// ELUndoRedo:Undo метод отката операции.
        /// </summary>
        public override void Undo()
        {
            // base.Redo re-links from list[index1] and list[index2] and removes the rebuilt point.
            base.Redo();	        
	        // After re-linking, the transducer saved by Redo replaces the one base.Redo copied.
	        if(this.isSameTransdusersMode)
            {
                this.point1 = this.list[this.index1];
                if(this.point1 != null &&
		            this.point1.PointChannels != null &&
		            this.point1.PointChannels.Count > 0 && 
                    this.point1.PointChannels[0] != null)
		                this.point1.PointChannels[0].SyncChannelDO.TransducerProps = this.orphanTransduser;
	        }
        }

        /// <summary>
        /// ELUndoRedo:Redo метод повторения операции.
        /// </summary>
        public override void Redo()
        {
	        this.point1 = this.list[this.index1];
            this.point2 = new REPointDO();
	        if(this.point1 != null &&
		        this.point1.PointChannels != null &&
		        this.point1.PointChannels.Count > 0)
            {              
                // Only a Sample or Rpm first channel is cloned. For any other signal type point2
                // stays without channels and identity fields, yet base.Undo still inserts it.
                this.point2.PointChannels = new List<REChannelDO>(1);
                if (point1.PointChannels[0].SignalType == SignalTypes.Sample)
                    this.point2.PointChannels.Add(Cloner.CloneBinary<REChannelDO>(this.point1.PointChannels[0]));
                
                if (point1.PointChannels[0].SignalType == SignalTypes.Rpm)
                    this.point2.PointChannels.Add(Cloner.CloneBinary<REChannelDO>(this.point1.PointChannels[0]));
                
                if(this.point2.PointChannels.Count > 0)
                {
                    // Identity and channel data come from what point1's sync channel recorded
                    // about the referenced point.
                    this.point2.ModelPointProps = this.point1.PointChannels[0].SyncChannelDO.ParentModelPoint;
                    this.point2.PointID = this.point1.PointChannels[0].SyncChannelDO.ParentPointID;
                    this.point2.AdditionalID = this.point1.PointChannels[0].SyncChannelDO.AdditionalParentPointID;
                    this.point2.ParentMachineModelElement = this.point1.PointChannels[0].SyncChannelDO.ParentMachineModelElement;
                    this.point2.ParentMachine = this.point1.ParentMachine;
                    this.point2.RotationID = this.point1.RotationID;
                    // The clone carries point1's sync channel. Clearing it keeps the restored
                    // point from being linked itself.
                    this.point2.PointChannels[0].SyncChannelDO = null;
                    this.point2.PointChannels[0].ChannelProps = this.point1.PointChannels[0].SyncChannelDO.ChannelProps;
		            this.point2.PointChannels[0].TransducerProps = this.point1.PointChannels[0].SyncChannelDO.TransducerProps;
                    if(this.isSameTransdusersMode)
                    {
                        // In same-transducer mode the sync transducer is kept for Undo, and point2
                        // gets a clone of point1's own transducer instead.
                        this.orphanTransduser = this.point1.PointChannels[0].SyncChannelDO.TransducerProps;
                        this.point2.PointChannels[0].TransducerProps = RouteEditor.GetTransduserClone(this.point1.PointChannels[0].TransducerProps);
                    }
                }
	        }
	        // Clears point1's sync channel and inserts point2 at index2.
	        base.Undo();
        }
        #endregion
    }

    /// <summary>
    /// Базовый класс для операций редактирования параметров в записи.
    /// </summary>
    abstract class UndoRedoEditDataOp : BaseUndoRedoOp
    {
		/// <summary>
		/// Предст. данных
		/// </summary>
        protected DataGridView m_Grid = null;
		/// <summary>
		/// Предст. данных
		/// </summary>
        protected List<REPointDO> m_RoutePoints = null;
		/// <summary>
		/// Предст. данных
		/// </summary>
        protected int m_IndexOfPoint = 0;

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="grid">DataGridView таблица.</param>
        /// <param name="list">IList список строк.</param>
        /// <param name="index">int индекс строки для редактирования.</param>
        public UndoRedoEditDataOp(DataGridView grid, List<REPointDO> list, int index)
        {
            // The list index is stored, so the operation relies on the point staying at that
            // position.
            this.m_Grid = grid;
            this.m_RoutePoints = list;
            this.m_IndexOfPoint = index;
        }
    }

    /// <summary>
    /// Класс реализует функционал отката/повтора редактирования данных преобразователей.
    /// </summary>
    sealed class UndoRedoEditTransducerOp : UndoRedoEditDataOp
    {
		/// <summary>
		/// Сохранённые данные преобразователя.
		/// </summary>
        private class Data
        {
		/// <summary>
		/// Модель преобразователя
		/// </summary>
            public TransducerModel TransducerModel;
		/// <summary>
		/// Идентификатор преобразователя
		/// </summary>
            public  Guid           Identifier;
		/// <summary>
		/// Чувствительность
		/// </summary>
            public float           Sensitivity;
		/// <summary>
		/// Смещение
		/// </summary>
            public  float          Offset;
		/// <summary>
		/// Серийный номер
		/// </summary>
            public  string         SerialNumber;
        }

		/// <summary>
		/// Канал измерения
		/// </summary>
        private REChannelDO channel;
		/// <summary>
		/// Сохранённые данные преобразователя
		/// </summary>
        private Data data;

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="grid">DataGridView таблица.</param>
        /// <param name="list">IList список строк.</param>
        /// <param name="index">int индекс строки для редактирования.</param>
		/// <param name="channel">REChannelDO канал измерения</param>
        public UndoRedoEditTransducerOp(DataGridView grid, List<REPointDO> list, int index, REChannelDO channel)
            : base(grid, list, index)
        {
            this.channel = channel;
            // The snapshot is taken here, so the operation must be created before the transducer
            // is changed.
            GetData();
        }
  
        #region IELUndoRedo interface

        /// <summary>
        /// ELUndoRedo:Undo метод отката операции.
        /// </summary>
        public override void Undo()
        {
            // Commits any open cell edit first, so it is part of the state saved next.
            this.m_Grid.EndEdit();
            this.m_Grid.NotifyCurrentCellDirty(false);
            // Undo and Redo are the same toggle: the current state is saved, then the previous
            // snapshot is applied. Two calls return to the start.
            UndoRedoEditTransducerOp.Data data = this.data;
            this.GetData();
            if(this.channel != null)
            {
                // A null snapshot means the channel had no transducer, so it is removed again.
                if (data != null)
                {
                    // A transducer object is created when restoring onto a channel that lost its
                    // own.
                    if (this.channel.TransducerProps == null)
                        this.channel.TransducerProps = new Transducer ();
                    this.channel.TransducerProps.Model = data.TransducerModel;
                    this.channel.TransducerProps.Identifier = data.Identifier;
                    this.channel.TransducerProps.Sensitivity = data.Sensitivity;
                    this.channel.TransducerProps.Offset = data.Offset;
                    this.channel.TransducerProps.SerialNumber = data.SerialNumber;
                }
                else
                    this.channel.TransducerProps = null;
            }
            this.m_Grid.InvalidateRow(this.m_IndexOfPoint);
            this.m_Grid.CurrentCell = this.m_Grid[0, this.m_IndexOfPoint];
        }

        /// <summary>
        /// ELUndoRedo:Redo метод повторения операции.
        /// </summary>
        public override void Redo()
        {
            this.Undo();
        }
        #endregion
 
        /// <summary>
        /// Метод получения данных преобразователя.
        /// </summary>
        private void GetData()
        {
            if (this.channel != null && this.channel.TransducerProps != null)
            {
                this.data = new UndoRedoEditTransducerOp.Data();
                this.data.TransducerModel = this.channel.TransducerProps.Model;
                this.data.Identifier = this.channel.TransducerProps.Identifier;
                this.data.Sensitivity = this.channel.TransducerProps.Sensitivity;
                this.data.Offset = this.channel.TransducerProps.Offset;
                this.data.SerialNumber = this.channel.TransducerProps.SerialNumber;
            }
            else
                this.data = null;
        }
    }

    /// <summary>
    /// Класс реализует функционал отката/повтора редактирования данных поворота.
    /// </summary>
    sealed class UndoRedoEditRotationOp : UndoRedoEditDataOp
    {
        private readonly List<int> m_PointIndexes = new List<int>();
        private Dictionary<int, Guid> m_PointRotations = null;
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="grid">DataGridView таблица.</param>
        /// <param name="list">IList список строк.</param>
        /// <param name="index">int индекс строки для редактирования.</param>
		/// <param name="forAllMachinePoints">bool - редактировать ли данные для всех точек агрегата или только одной.</param>
        public UndoRedoEditRotationOp(DataGridView grid, List<REPointDO> list, int index, bool forAllMachinePoints)
            : base(grid, list, index)
        {
            if(forAllMachinePoints)
            {
                // Collects every point of the same machine. Each point must have a ParentMachine.
                Guid machineId = list[index].ParentMachine.Identifier;
                for(int i = 0; i < list.Count; ++i)
                    if(list[i].ParentMachine.Identifier == machineId)
                        this.m_PointIndexes.Add(i);
            }
            else
                this.m_PointIndexes.Add(index);
            this.GetData();
        }

        #region IELUndoRedo interface

        /// <summary>
        /// ELUndoRedo:Undo метод отката операции.
        /// </summary>
        public override void Undo()
        {
            this.m_Grid.EndEdit();
            this.m_Grid.NotifyCurrentCellDirty(false);
            // Same toggle as the transducer edit: the current rotations are saved, then the
            // previous ones are applied.
            Dictionary<int, Guid> pointRotations = this.m_PointRotations;
            this.GetData();
            foreach(int index in this.m_PointIndexes)
                this.m_RoutePoints[index].RotationID = pointRotations[index];
            // With several points the edited rows can be scattered, so a whole column is redrawn.
            if(this.m_PointIndexes.Count == 1)
                this.m_Grid.InvalidateRow(this.m_IndexOfPoint);
            else
                this.m_Grid.InvalidateColumn(15);
            this.m_Grid.CurrentCell = this.m_Grid[0, this.m_IndexOfPoint];
        }

        /// <summary>
        /// ELUndoRedo:Redo метод повторения операции.
        /// </summary>
        public override void Redo()
        {
            this.Undo();
        }
        #endregion
        
        /// <summary>
        /// Метод получения данных.
        /// </summary>
        private void GetData()
        {
            // Keyed by list index, so Undo reads back exactly the indexes captured here.
            this.m_PointRotations = new Dictionary<int, Guid>(this.m_PointIndexes.Count);
            foreach(int index in this.m_PointIndexes)
                this.m_PointRotations.Add(index, this.m_RoutePoints[index].RotationID);
        }
    }

    /// <summary>
    /// Класс реализует функционал отката/повтора установки общих преобразователей в одном измерении.
    /// </summary>
    sealed class UndoRedoSetSameTransduserOp : BaseUndoRedoOp, IREUndoRedo
    {
        #region Члены

        /// <summary>
        /// Предст. данных
        /// </summary>
        private DataGridView m_Grid = null;
        /// <summary>
        /// Предст. данных
        /// </summary>
        private List<REPointDO> m_RoutePoints = null;
        /// <summary>
        /// Предст. данных
        /// </summary>
        private Dictionary<int, List<Transducer>> m_TransdusersOfRoutePoints = null;
        private List<Transducer> m_SamplesTransdusers = null;
        /// <summary>
        /// Предст. данных
        /// </summary>
        private REUndoHandler m_UndoEvent = null;
        /// <summary>
        /// Предст. данных
        /// </summary>
        private RERedoHandler m_RedoEvent = null;

        #endregion

        #region IREUndoRedo


        /// <summary>
        /// Св-во Событие отмены.
        /// </summary>
        public REUndoHandler UndoEvent
        {
            get {return this.m_UndoEvent;}
            set {this.m_UndoEvent = value;}
        }

        /// <summary>
        /// Св-во Событие повторения действия.
        /// </summary>
        public RERedoHandler RedoEvent
        {
            get {return this.m_RedoEvent;}
            set {this.m_RedoEvent = value;}
        }
        #endregion 
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="grid">DataGridView таблица.</param>
        /// <param name="rePoints">IList список строк.</param>
        /// <param name="samplesTransdusers">IList список записей преобразователей.</param>
        public UndoRedoSetSameTransduserOp(DataGridView grid, List<REPointDO> rePoints, List<Transducer> samplesTransdusers)
        {
            this.m_Grid = grid;
            this.m_RoutePoints = rePoints;
            this.m_SamplesTransdusers = samplesTransdusers;
            // The snapshot is keyed by RoutePointNumber. Dictionary.Add throws on a duplicate
            // number, so numbers must be unique in the route.
            this.m_TransdusersOfRoutePoints = new Dictionary<int, List<Transducer>>(this.m_RoutePoints.Count);
            foreach (REPointDO point in rePoints)
                this.m_TransdusersOfRoutePoints.Add(point.RoutePointNumber, RouteEditor.GetTransdusersFrom (point));
        }

        #region IELUndoRedo interface

        /// <summary>
        /// ELUndoRedo:Undo метод отката операции.
        /// </summary>
        public override void Undo()
        {
            // Points are looked up by RoutePointNumber, which must not change between Redo and
            // Undo.
            foreach(REPointDO point in this.m_RoutePoints)
                RouteEditor.SetTransdusers(point, this.m_TransdusersOfRoutePoints[point.RoutePointNumber]);
            RouteEditor.InvalidateTransduserData(this.m_Grid);
            // Handlers are raised after the points and the grid are updated.
            if(this.UndoEvent != null)
                this.UndoEvent(this, new EventArgs ());
        }

        /// <summary>
        /// ELUndoRedo:Redo метод повторения операции.
        /// </summary>
        public override void Redo()
        {
            RouteEditor.SetTransdusers(this.m_RoutePoints, this.m_SamplesTransdusers);
            RouteEditor.InvalidateTransduserData(this.m_Grid);
            if(this.RedoEvent != null)
                this.RedoEvent(this, new EventArgs ());
        }
        #endregion
    }

    /// <summary>
    /// Класс реализует функционал отката/повтора установки различных преобразователей в одном измерении.
    /// </summary>
    sealed class UndoRedoSetDifferentTransduserOp : BaseUndoRedoOp, IREUndoRedo
    {
        #region IREUndoRedo Starts
        private REUndoHandler m_UndoEvent = null;
        private RERedoHandler m_RedoEvent = null;

        /// <summary>
        /// Св-во Событие отмены.
        /// </summary>
        public REUndoHandler UndoEvent
        {
            get {return this.m_UndoEvent;}
            set {this.m_UndoEvent = value;}
        }

        /// <summary>
        /// Св-во Событие повторения действия.
        /// </summary>
        public RERedoHandler RedoEvent
        {
            get {return this.m_RedoEvent;}
            set {this.m_RedoEvent = value;}
        }
        #endregion IREUndoRedo Ends

        /// <summary>
        /// Ctor
        /// </summary>
        public UndoRedoSetDifferentTransduserOp()
        {
        }

        #region IELUndoRedo interface

        /// <summary>
        /// ELUndoRedo:Undo метод отката операции.
        /// </summary>
        public override void Undo()
        {
            // The operation holds no state. Undo and redo happen only in the assigned handlers,
            // and nothing happens without them.
            if(this.UndoEvent != null)
                this.UndoEvent(this, new EventArgs ());
        }

        /// <summary>
        /// ELUndoRedo:Redo метод повторения операции.
        /// </summary>
        public override void Redo()
        {
            if(this.RedoEvent != null)
                this.RedoEvent(this, new EventArgs ());
        }
        #endregion
    }
}
