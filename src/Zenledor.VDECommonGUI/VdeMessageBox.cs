/*
 * Shows exceptions and plain messages in a modal MessageForm dialog. Each public Show overload
 * turns its input into an IMessageFormatter and hands it to ShowCore, which copies caption,
 * message, icon and details onto the form. Plain text uses SimpleFormatter, while exceptions go
 * through ExceptionFormattersFactory, which picks a formatter by runtime type. Exception
 * formatters build RTF text from a description, reason and recommendation, plus a details object
 * for the form's details pane. Details objects expose the exception's properties to a property
 * grid, nest inner exceptions through ExceptionDetailsFactory, and open the stack trace in a
 * read-only drop-down viewer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel;
using System.Reflection;
using System.Text;
using Zenledor.ASTDMessages;
using Zenledor.VDEFacade;

namespace Zenledor.VDECommonGUI
{
	/// <summary>
	/// Class for user-friendly representation of exceptions.
	/// </summary>
	public static class VdeMessageBox
	{
		/// <summary>
		/// The formatter, and with it the caption, icon and text layout, is chosen from the runtime
		/// type of the exception.
		/// </summary>
		public static DialogResult Show(IWin32Window owner, Exception ex)
		{
            IMessageFormatter formatter = ExceptionFormattersFactory.CreateInstance(ex);
            return ShowCore(owner, formatter);
		}

		/// <summary>
		/// Wraps the given texts in a VDException with error code -1 so they are laid out like any
		/// VDException message; the icon becomes a MessageType, which the formatter maps back to a
		/// caption and icon.
		/// </summary>
		public static DialogResult Show(IWin32Window owner, string operation, string message, string cause, string recommendation,
			MessageBoxIcon icon, string details)
		{
			VDException vdEx;

			// Only whether details text is present matters: a non-empty string selects
			// DetailType.Miscellaneous, under which the formatter keeps its details object;
			// otherwise NoDetail makes it drop them.
			if (!String.IsNullOrEmpty(details))
                vdEx = new VDException(operation, GetMessageTypeByIcon(icon), -1, "", message, cause, recommendation, ReportType.Miscellaneous, DetailType.Miscellaneous);

			else
                vdEx = new VDException(operation, GetMessageTypeByIcon(icon), -1, "", message, cause, recommendation, ReportType.Miscellaneous, DetailType.NoDetail);

            IMessageFormatter formatter = ExceptionFormattersFactory.CreateInstance(vdEx);
			return ShowCore(owner, formatter);
		}

        /// <summary>
        /// SimpleFormatter receives null details here, so the details pane is disabled.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxIcon icon)
        {
            IMessageFormatter formatter = new SimpleFormatter(caption, text, icon, null);
            return ShowCore(owner, formatter);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxIcon icon, string details)
        {
            IMessageFormatter formatter = new SimpleFormatter(caption, text, icon, details);
            return ShowCore(owner, formatter);
        }

        /// <summary>
        /// Every Show overload ends here; the dialog is modal and its result goes back to the
        /// caller.
        /// </summary>
        private static DialogResult ShowCore(IWin32Window owner, IMessageFormatter formatter)
        {
            MessageForm msgFrm = new MessageForm();
            msgFrm.Title = formatter.Caption;
            msgFrm.MessageText = formatter.Message;
            msgFrm.MessageIcon = formatter.Icon;

            // A null Details disables the pane; otherwise the pane is available but starts
            // collapsed.
            if (formatter.Details != null)
            {
                msgFrm.Details = formatter.Details;
                msgFrm.DetailsEnabled = true;
                msgFrm.DetailsVisible = false;
            }
            else
                msgFrm.DetailsEnabled = false;

            // Without an owner the dialog is listed in the taskbar so it can still be reached.
            if (owner == null)
                msgFrm.ShowInTaskbar = true;

            return msgFrm.ShowDialog(owner);
        }

		/// <summary>
		/// MessageBoxIcon.Warning equals Exclamation and Information equals Asterisk, so those map
		/// the same way; every other icon, including None and Question, becomes Error.
		/// </summary>
		private static MessageType GetMessageTypeByIcon(MessageBoxIcon messageBoxIcon)
		{
			switch (messageBoxIcon)
			{
				case MessageBoxIcon.Exclamation:
					return MessageType.Warning;
				case MessageBoxIcon.Asterisk:
					return MessageType.Information;
				default:
					return MessageType.Error;
			}
		}

        /// <summary>
        /// Keeps caller-supplied text as given; its Message is plain text, unlike the RTF built by
        /// the exception formatters.
        /// </summary>
        private class SimpleFormatter : IMessageFormatter
        {
            private readonly string m_сaption = "";
            private readonly string m_message = "";
            private readonly MessageBoxIcon m_icon;
            private readonly string m_details;

			public SimpleFormatter(string сaption, string message, MessageBoxIcon icon, string details)
            {
                // A null caption falls back to the localized ErrorText resource; an empty caption
                // is kept.
                m_сaption = сaption ?? ResourceLoaderStr.GetString("ErrorText");
                m_message = message;
                m_icon = icon;
                m_details = details;
            }

            #region IMessageFormatter Members

            public string Caption
            {
                get { return m_сaption; }
            }

            public string Message
            {
                get { return m_message; }
            }

            public MessageBoxIcon Icon
            {
                get { return m_icon; }
            }

            public object Details
            {
                get { return m_details; }
            }

            #endregion

        }

        /// <summary>
        /// Formats any exception with localized default caption, reason and recommendation around
        /// the exception's own message; VDExceptionFormatter derives from it and overwrites the
        /// protected fields.
        /// </summary>
        private class SystemExceptionFormatter : IMessageFormatter
        {
            protected readonly string m_description = "";
            protected string m_сaption = "";
            protected string m_reason = "";
            protected string m_recommendation = "";
            protected MessageBoxIcon m_icon = MessageBoxIcon.Error;
            protected object m_details;

            public SystemExceptionFormatter(Exception ex)
            {
                m_сaption = ResourceLoaderStr.GetString("VdeMessageBoxDefaultError");

                char[] dots = { '.', '!' };
                m_description = ex.Message;
                // Normalizes the ending to exactly one period, for example "Access denied!!"
                // becomes "Access denied."; a null or empty message is left as is.
                if (!string.IsNullOrEmpty(m_description))
                    m_description = m_description.TrimEnd(dots) + dots[0];
                m_reason = ResourceLoaderStr.GetString("VdeMessageBoxDefaultReason");
                m_recommendation = ResourceLoaderStr.GetString("VdeMessageBoxDefaultRecommendation");
                // For a VDException this yields VDExceptionDetails, since the factory dispatches
                // on runtime type.
                m_details = ExceptionDetailsFactory.CreateInstance(ex);
            }

            protected static string TextToRTF(string text)
            {
                StringBuilder sb = new StringBuilder("");
                foreach (char ch in text)
                    sb.Append(@"\u" + Convert.ToInt32(ch) + @"?");
                return sb.ToString();
            }

            #region IMessageFormatter Members

            public virtual string Caption
            {
                get
                {
                    return m_сaption;
                }
            }

            /// <summary>
            /// Builds an RTF document with the description, a blank line, then reason and
            /// recommendation on separate lines; \fs16 gives the size in half-points, so 8 points.
            /// </summary>
            public virtual string Message
            {
                get
                {
                    return @"{\rtf1\ansi\ansicpg1251\deff0\deflang1049{\fonttbl{\f0\fnil Microsoft Sans Serif;}}" +
                        @"\viewkind4\uc1\pard\fs16" + TextToRTF(m_description) + @"\par\par" + TextToRTF(m_reason) + @"\par" +
                        TextToRTF(m_recommendation) + @"\par}";
                }
            }

            public virtual MessageBoxIcon Icon
            {
                get { return m_icon; }
            }

            public virtual object Details
            {
                get { return m_details; }
            }

            #endregion

            /// <summary>
            /// Read-only wrapper that exposes an exception's properties to the property grid in the
            /// details pane.
            /// </summary>
            public class SystemExceptionDetails
            {
                private readonly Exception m_details;
                private readonly object m_innerDetails;

                /// <summary>
                /// Keeps the type from being created without an exception, which every property
                /// reads.
                /// </summary>
                private SystemExceptionDetails() {}

                public SystemExceptionDetails(Exception ex)
                {
                    m_details = ex;
                    // Recurses through the factory, so the whole chain of inner exceptions becomes
                    // nested details objects; a null inner exception ends the chain with null.
                    m_innerDetails = ExceptionDetailsFactory.CreateInstance(ex.InnerException);                                
                }

                #region Propertyes

                public string HelpLink
                {
                    get { return m_details.HelpLink; }
                }

                /// <summary>
                /// Lets the nested inner details expand in place in the grid.
                /// </summary>
                [TypeConverter(typeof(ExpandableObjectConverter))]
                public object InnerException
                {
                    get { return m_innerDetails; }
                }

                public string Message
                {
                    get { return m_details.Message; }
                }

                public string Source
                {
                    get { return m_details.Source; }
                }

                /// <summary>
                /// The empty setter makes the property editable in the grid so the drop-down viewer
                /// can open; any value written back is discarded.
                /// </summary>
                [Editor(typeof(StackTraceDropDownViewer), typeof(UITypeEditor))]
                public string StackTrace
                {
                    get { return m_details.StackTrace; }
                    set { }
                }

                public MethodBase TargetSite
                {
                    get { return m_details.TargetSite; }
                }

                public Type Type
                {
                    get { return m_details.GetType(); }
                }

                #endregion

                /// <summary>
                /// Returns the inner chain's text in a banner followed by this exception's stack
                /// trace; an inner part whose text is empty is left out, and with neither part the
                /// result is empty.
                /// </summary>
                public override string ToString()
                {
                    string innerDetails = string.Empty;
                    if (m_innerDetails != null && m_innerDetails.ToString() != string.Empty)
                    {
                        // The inner details format through their own ToString, so deeper inner
                        // exceptions nest inside this banner.
                        innerDetails = string.Format("Inner exception stack trace --->\n{0}\nEnd of inner exception stack trace.",
                                                     m_innerDetails);
                    }

                    if (!string.IsNullOrEmpty(StackTrace))
                        innerDetails += Environment.NewLine + StackTrace;

                    return innerDetails;
                }
            }
        }

        /// <summary>
        /// Replaces the base caption, icon, reason and recommendation with the VDException's own
        /// values and adds a bold operation line.
        /// </summary>
        private class VDExceptionFormatter : SystemExceptionFormatter
        {
            private readonly string m_operation = "";

            /// <summary>
            /// Adds VDException-specific properties to the inherited exception properties shown in
            /// the details grid.
            /// </summary>
            public class VDExceptionDetails : SystemExceptionFormatter.SystemExceptionDetails
            {
                readonly private VDException m_details;

                public VDExceptionDetails(VDException ex) : base(ex)
                {
                    m_details = ex;
                }

                public DateTime Date
                {
                    get { return m_details.Date; }
                }

                public string Reason
                {
                    get { return m_details.Reason; }
                }

                public string Recomendation
                {
                    get { return m_details.Recomendation; }
                }

                public int ErrorCode
                {
                    get { return m_details.ErrorCode; }
                }

                public MessageType MessageType
                {
                    get { return m_details.MessageType; }
                }

                public String OperationName
                {
                    get { return m_details.OperationName; }
                }
            }

        	public VDExceptionFormatter(VDException ex) : base(ex)
            {
                m_сaption = GetMessageTypeDescription(ex.MessageType);
                m_icon = GetIconByMessageType(ex.MessageType);

				// Only DetailType.Miscellaneous keeps the details object built by the base
				// constructor; any other type disables the details pane.
				if (ex.DetailType != DetailType.Miscellaneous)
                    m_details = null;

				char[] dots = { '.', '!' };
                // Trailing dots are removed without adding one, because Message appends a colon:
                // "Save file." becomes "Save file:".
                m_operation = ex.OperationName != null ? ex.OperationName.TrimEnd(dots) : "";

                m_reason = ex.Reason ?? "";

				// With no reason on the VDException, the inner exception's message stands in; with
				// neither, the reason line stays empty.
				if (string.IsNullOrEmpty(m_reason) && ex.InnerException != null)
                    m_reason = ex.InnerException.Message;

                // Same normalization as the description: trailing periods and exclamation marks
                // collapse into one period.
                if (!string.IsNullOrEmpty(m_reason))
                    m_reason = m_reason.TrimEnd(dots) + dots[0];

                m_recommendation = ex.Recomendation ?? "";

                if (!string.IsNullOrEmpty(m_recommendation))
                    m_recommendation = m_recommendation.TrimEnd(dots) + dots[0];
            }

            #region IMessageFormatter Members

            /// <summary>
            /// Same layout as the base message, preceded by the operation in bold; \b0 ends the
            /// bold before the description.
            /// </summary>
            public override string Message
            {
                get
                {
                    return @"{\rtf1\ansi\ansicpg1251\deff0\deflang1049{\fonttbl{\f0\fnil Microsoft Sans Serif;}}" +
                        @"\viewkind4\uc1\pard\fs16" + @"\b" + TextToRTF(m_operation + ":") + @"\par" + @"\b0" +
                        TextToRTF(m_description) + @"\par\par" + TextToRTF(m_reason) + @"\par" + TextToRTF(m_recommendation) + @"\par}";
                }
            }

            #endregion

            /// <summary>
            /// MessageType is tested as flags, Information before Warning, so a value with both
            /// bits reads as information and a value with neither gives the error caption.
            /// </summary>
            private static string GetMessageTypeDescription(MessageType messageType)
            {
                if ((messageType & MessageType.Information) != 0)
                    return ResourceLoaderStr.GetString("InformationText");

                if ((messageType & MessageType.Warning) != 0)
                    return ResourceLoaderStr.GetString("WarningText");

                return ResourceLoaderStr.GetString("ErrorText");
            }

            /// <summary>
            /// Uses the same test order as GetMessageTypeDescription so caption and icon agree.
            /// </summary>
            private static MessageBoxIcon GetIconByMessageType(MessageType messageType)
            {
                if ((messageType & MessageType.Information) != 0)
                    return MessageBoxIcon.Information;

                if ((messageType & MessageType.Warning) != 0)
                    return MessageBoxIcon.Warning;

                return MessageBoxIcon.Error;
            }
        }

        private class ExceptionFormattersFactory
        {
            /// <summary>
            /// A null exception yields null; subclasses of VDException also get the VDException
            /// formatter.
            /// </summary>
            public static IMessageFormatter CreateInstance(Exception ex)
            {
                if (ex == null) return null;

                if (ex is VDException)
                    return new VDExceptionFormatter(ex as VDException);

                return new SystemExceptionFormatter(ex);
            }
        }

        private class ExceptionDetailsFactory
        {
            /// <summary>
            /// Returns null for null, which ends the inner-exception recursion in
            /// SystemExceptionDetails.
            /// </summary>
            public static object CreateInstance(Exception ex)
            {
                if (ex == null) return null;

                if (ex is VDException)
                    return new VDExceptionFormatter.VDExceptionDetails(ex as VDException);

                return new SystemExceptionFormatter.SystemExceptionDetails(ex);
            }
        }

        /// <summary>
        /// Shows a stack trace string in a resizable read-only drop-down within the property grid.
        /// </summary>
        private class StackTraceDropDownViewer : UITypeEditor
        {
            /// <summary>
            /// DropDownControl blocks until the drop-down closes, and because the text box is
            /// read-only the value comes back unchanged; without a context, provider or editor
            /// service the value passes through untouched.
            /// </summary>
            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
				if (context != null && provider != null)
				{

					IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(
						typeof(IWindowsFormsEditorService));
					if (edSvc != null)
					{
						RichTextBox list = new RichTextBox();

						// set readonly and multiline for viewer
						list.ReadOnly = true;
						list.Multiline = true;
						// Turning off wrapping keeps each stack frame on its own line.
						list.WordWrap = false;

						// bind value to control
						list.Text = (string)value;

						// attaching the editor service to the control
						list.Tag = edSvc;

						// inserting the control into drop-down
						edSvc.DropDownControl(list);
						value = list.Text;
					}
				}
                return base.EditValue(context, provider, value);
            }

            /// <summary>
            /// Without a context the base style applies; otherwise the grid shows a drop-down
            /// button.
            /// </summary>
            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {
                if (context == null)
                    return base.GetEditStyle(context);

                return UITypeEditorEditStyle.DropDown;
            }

            public override bool IsDropDownResizable
            {
                get { return true; }
            }
        }

        /// <summary>
        /// Read by ShowCore; Message may be plain text or RTF depending on the formatter, and a
        /// null Details disables the details pane.
        /// </summary>
        interface IMessageFormatter
        {
            string Caption { get; }
            string Message { get; }
            MessageBoxIcon Icon { get; }
            object Details { get; }
        }
    }
}
