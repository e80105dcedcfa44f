using System;
using System.Collections.Generic;

namespace Zenledor.RouteEditor
{
	/// <summary>
	/// Класс UndoRedoOpList реализует стек отката/восстановления операций в Route Editor.
	/// </summary>
	internal class UndoRedoOpList
	{
		#region Члены

		/// <summary>
		/// Максимальное количество таких операций.
		/// </summary>
        public const int MaxOpCount = 100;

		/// <summary>
		/// список операций отката/восстановления
		/// </summary>
		private List<BaseUndoRedoOp> list = new List<BaseUndoRedoOp>();

		/// <summary>
		/// текущая позиция в стеке
		/// </summary>
        private int currentPos = 0;

		#endregion

		/// <summary>
		/// Метод очистки стека.
		/// </summary>
        public void Clear()
        {
            list.Clear();
            currentPos = 0;
        }

		#region Св-ва

		/// <summary>
		/// Св-во проверки возможности отката назад.
		/// </summary>
		public bool CanUndo
		{
			get    
            {
                // currentPos counts the applied operations: entries before it can be undone, and
                // entries from it onward can be redone.
                return currentPos > 0;
            }
		}

		/// <summary>
		/// Св-во проверки возможности повторения последней операции.
		/// </summary>
		public bool CanRedo
		{
			get
            {
                return currentPos < list.Count;
            }
		}

		#endregion

		#region Методы

		/// <summary>
		/// Откат последней операции.
		/// </summary>
		public void Undo()
		{
			// Does nothing when no operation is applied.
			int index = currentPos - 1;
			if(index >= 0 && index < list.Count)
			{
				list[index].Undo();
				--currentPos;
			}
		}

		/// <summary>
		/// Повторение последней операции.
		/// </summary>
		public void Redo()
		{
			if(currentPos >= 0 && currentPos < list.Count)
			{
                list[currentPos].Redo();
				++currentPos;
			}
		}

		/// <summary>
		/// Добавление операции.
		/// </summary>
		/// <param name="op"></param>
		public void AddUndo(BaseUndoRedoOp op)
		{
			// A new operation discards everything that could still be redone.
			while(CanRedo)      
                list.RemoveAt(list.Count - 1);  
			
			list.Add(op);   
			
			// At most MaxOpCount entries are kept. Example: adding the 101st drops the oldest and
			// leaves currentPos at 100.
			while(list.Count > MaxOpCount) 
				list.RemoveAt(0);
			
			currentPos = list.Count;
		}

		#endregion
	}
}
