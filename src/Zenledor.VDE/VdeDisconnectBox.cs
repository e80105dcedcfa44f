using System.Windows.Forms;

namespace Zenledor.VDE
{
    /// <summary>
    /// Класс VdeDisconnectBox реализует показ диалогового окна с вопросом о
    /// подтверждении разрыва связи с прибором. По умолчании это предупреждение
    /// показывается всегда, но пользователь может подавить дальнейшее показ
    /// этого окна с помощью специального поля формы. Класс запоминает это
    /// состояние.
    /// </summary>
    internal sealed class VdeDisconnectBox
    {
        /// <summary>
        /// Private constructor: the class is used only through the static Show.
        /// </summary>
        private VdeDisconnectBox()
        { }

        /// <summary>
        /// Показать диалоговое окно с вопросом о подтверждении разрыва связи
        /// с прибором.
        /// </summary>
        /// <param name="owner">Владелец диалогового окна (для плавания по мониторам).</param>
        /// <param name="title">Заголовок окна.</param>
        /// <returns>Результат показа диалогового окна.</returns>
        public static DialogResult Show(IWin32Window owner, string title)
        {
            // Если не нужно показывать сообщение, то возвращается "да".
            if (m_bDontShow)
            {
                // While suppression is on, every call answers Yes without showing anything, so the
                // disconnect goes ahead unasked.
                return DialogResult.Yes;
            }

            // A new form each call, so the check box always starts unchecked and a previous choice
            // never shows through.
            DisconnectForm frm = new DisconnectForm(title);
            DialogResult result = frm.ShowDialog(owner);

            // Если есть необходимость спрашивать впредь, запоминается это
            // состояние.
            m_bDontShow = frm.DontShow;

            // The flag above is written whatever the answer was, so ticking the box and pressing
            // No still suppresses all later prompts, which will then return Yes.
            return result;
        }

        /// <summary>
        /// Хранит состояние поля "Больше не спрашивать".
        /// </summary>
        private static bool m_bDontShow = false;
    }
}
