using System;

namespace Zenledor.RBDatabaseProcessor
{
	/// <summary>
	/// Интерфейс, который должен реалиовать класс, содержающий пользовательский контекст.
	/// Обычно это класс вызывающего приложения.
	/// </summary>
	public interface IRBEvents
	{
		/// <summary>
		/// Ловит исключения, случающиеся в объекте, которому передан интерфейс.
		/// Обычно реализация этого метода состоит в обработке исключений в вызывающем контексте.
		/// </summary>
		/// <param name="ex"></param>
		void OnUnhandledException(Exception ex);
	}
}
