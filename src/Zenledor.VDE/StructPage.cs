/*
 * Hosts a set of tabbed data pages for one structure view. Given a list of page type names, it
 * resolves each name to a DataPage type by reflection and creates a tab for each permitted name.
 * The page control itself is built only when its tab becomes current. When tab switching is
 * enabled, edits on the page being left are saved or the switch is cancelled, and
 * CurrentDataObject is loaded into the page being entered. Each live page's toolbar is bound into
 * the main form's toolbar. InitializeContext must run before the other members, because it
 * supplies the TabControl, the command controller and the status label they use.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;
using System.IO;

using Zenledor.VDEFacade;
using Zenledor.VDEHModel;
using Zenledor.AstdGUITools;

namespace Zenledor.VDE
{
// So long as there is no need to make several instances of this one, make it internal

internal class StructPage : UserControl
{
	/// <summary>
	/// Suffix appended to a page type name to request a read-only page. ReadOnlyDataPage adds it,
	/// GetDataPageType strips it before the type lookup, and CreateDataPageObject checks for it at
	/// the end of the name to call MakeReadOnly.
	/// </summary>
	private const string mc_ReadOnly = "@ReadOnly";

	/// <summary>
	/// Status label taken from the main form in InitializeContext; until then it is null, and the
	/// PathToCurrentObject setter does nothing.
	/// </summary>
	ToolStripStatusLabel m_lblObjectPath;

	/// <summary>
	/// Set while CreateDataPageTabSet rebuilds the tabs, so the Selected handler does not load data
	/// into pages during the rebuild.
	/// </summary>
	bool m_IsTabSetUpdating;
                         
	/// <summary>
	/// Readonly flag, set only in the constructor; when true, GetDataPageType writes trace lines
	/// about failed type lookups through _CreateOutputFrom.
	/// </summary>
	private readonly bool m_CreateoutputFile;
	/// <summary>
	/// Список используемых изображений в TreeView на левой панели в главном окне
	/// </summary>
	protected static ImageList m_Images16x16;

	/// <summary>
	/// Supplied by InitializeContext; CreateDataPageTabSet and RefreshDataOnCurrentPage dereference
	/// it without a null check.
	/// </summary>
	protected TabControl m_DataPages;
	/// <summary>
	/// Records whether the Deselecting and Selected handlers are attached, so they are attached at
	/// most once.
	/// </summary>
	protected bool m_MultiDatapageWorkUsed;
	/// <summary>
	/// Chooses how CreateDataPageTabSet rebuilds: true keeps tabs that are still listed along with
	/// their created pages, false removes every tab and recreates them.
	/// </summary>
	protected bool m_SmartRecreateTabs = true;

	protected CmdController m_MainCmdController;
	protected VDEStructureConfigController m_StructCfgController;

	private IContainer components;

	/// <summary>
	/// InitializeComponent runs first; the shared static image list is created only by the first
	/// instance and reused by later ones.
	/// </summary>
	public StructPage()
	{
		InitializeComponent();
		
		m_CreateoutputFile = false;

		if( m_Images16x16 == null )
		{
			m_Images16x16 = new ImageList();
			m_Images16x16.ColorDepth = ColorDepth.Depth24Bit;
			m_Images16x16.ImageSize = new Size(16, 16);
		}
	}

	/// <summary>
	/// Writes all items on one line joined by "; ", so { "a", "b" } becomes "a; b". The file is a
	/// text file on the desktop named after today's date, so calls on the same day append to the
	/// same file. A null or empty argument writes nothing.
	/// </summary>
	private void _CreateOutputFrom( params string[] Data )
	{
		if ( ( Data == null ) || Data.Length.Equals( 0 )) return;

		string sFileName = "TraceOutput #" + DateTime.Today.ToString( "dd-MM-yyyy" );
		string sPath = Environment.GetFolderPath( Environment.SpecialFolder.Desktop ) + "\\" + sFileName + ".txt";
		FileInfo tmpInfo = new FileInfo( sPath );

		if ( tmpInfo.Exists )
			using ( StreamWriter tmpSW = tmpInfo.AppendText())
				{ tmpSW.WriteLine( string.Join( "; ", Data ) ); }
		else
			using ( StreamWriter tmpSW = tmpInfo.CreateText())
				{ tmpSW.WriteLine( string.Join( "; ", Data ) ); }
	}

	/// <summary>
	/// Resolves a page type name to a Type, first in the default lookup and then in loaded
	/// assemblies. It throws ArgumentException when no type is found, so callers never receive
	/// null.
	/// </summary>
	private Type GetDataPageType(string pageTypeName)
	{
		Type typeDataPage = null;
		string vdeWorkName = pageTypeName;
		// A type name may carry the read-only suffix; it is stripped for the lookup only, and the
		// namespace is added when missing. For example "DPX@ReadOnly" is looked up as
		// "Zenledor.VDE.DPX".
		if (pageTypeName.Contains(mc_ReadOnly))
			vdeWorkName = pageTypeName.Replace(mc_ReadOnly, "");
		if (!pageTypeName.Contains("Zenledor.VDE."))
			vdeWorkName = "Zenledor.VDE." + vdeWorkName;
		// Without an assembly qualifier, Type.GetType searches only the calling assembly and the
		// core library, so pages defined in other assemblies need the search below.
		typeDataPage = Type.GetType(vdeWorkName);

		if ( typeDataPage != null ) return ( typeDataPage );

		// ================================
		// Расширенный поиск бросивших код
		if ( m_CreateoutputFile )
			_CreateOutputFrom( new[]{ DateTime.Now.ToString( "dd-MM-yyyy (HH:mm:ss)" ),
				string.Format( "Type.GetType({0}) is null", vdeWorkName ),
				string.Format( "Method: {0}.{1}()", this, MethodBase.GetCurrentMethod().Name ),
				"Server: " + (( MainForm ) ParentForm).ServerName, "User: " + Environment.UserName,
				"UserGroup: " + (( MainForm ) ParentForm).UserGroupName,
				"UserRights: " + (( MainForm ) ParentForm).UserRights,
				string.Format( "Program.WorkLevel={0}", Program.WorkLevel ) });

		// Searches each loaded assembly whose full name starts with "VDE" and returns the first
		// match.
		Assembly[] Repository1 = AppDomain.CurrentDomain.GetAssemblies();
		foreach ( Assembly assembly1 in Repository1 )
			if ( assembly1.FullName.StartsWith( "VDE" ))
			{
				typeDataPage = assembly1.GetType( vdeWorkName );
				if ( typeDataPage != null )
				{
					if ( m_CreateoutputFile )
					{
						_CreateOutputFrom( new[]{ DateTime.Now.ToString( "dd-MM-yyyy (HH:mm:ss)" ),
							string.Format( "Type \"{0}\" found in assembly \"{1}\"", vdeWorkName, assembly1.FullName ) });
						_CreateOutputFrom( new[]{ "=======================================\r\n" });
					}

					return ( typeDataPage );
				}
			}

		// Runs only for tracing. It lists types whose full name contains the short name, ignoring
		// case; for example "Zenledor.VDE.DPX" is matched as the substring "DPX". GetTypes can
		// throw ReflectionTypeLoadException, which is caught below.
		try
		{
			if ( m_CreateoutputFile )
			{
				bool bHasData = false;
				string sTmp = vdeWorkName.Replace( "Zenledor.VDE.", "" ).ToUpper();

					foreach ( Assembly assembly1 in Repository1 )
						if ( assembly1.FullName.StartsWith( "VDE" ))
						{
							_CreateOutputFrom( new[]{ string.Format( "Atempt to find types in assembly \"{0}\"...", assembly1.FullName )});

							bHasData = false;

							Type[] Repository2 = assembly1.GetTypes();
							foreach ( Type type1 in Repository2 )
								if ( type1.FullName.ToUpper().Contains( sTmp ))
								{
									if ( !bHasData )
									{
										bHasData = true;
										_CreateOutputFrom( new[]{ string.Format( "\tExisting similar types in assembly \"{0}\":", assembly1.FullName )});
									}
									
									_CreateOutputFrom( new[]{ string.Format( "\t\t{0}", type1 )});
								}
						}

					_CreateOutputFrom( new[]{ "=======================================\r\n" });
			}
		}
		catch ( ReflectionTypeLoadException ex )
		{
			if ( m_CreateoutputFile )
			{
				_CreateOutputFrom( new[]{ string.Format( "assembly.GetType({0}) - Exception generated", vdeWorkName )});
				_CreateOutputFrom( new[]{ string.Format( "Exception text: \"{0}\"", ex.Message )});

				foreach (Exception exSub in ex.LoaderExceptions)
				{
					_CreateOutputFrom( new[]{ string.Format( "Message: \"{0}\", StackTrace: \"{1}\", Source: \"{2}\"",
					                          ex.Message, ex.StackTrace, ex.Source )});

					FileNotFoundException exFileNotFound = exSub as FileNotFoundException;
					if (exFileNotFound != null)
						_CreateOutputFrom("FileNotFoundException: FusionLog: \"{0}\", FileName: \"{1}\"",
						                  exFileNotFound.FusionLog, exFileNotFound.FileName);
				}
					
			}
		}

		// Reached only when both searches failed, because a found type has already been returned.
		if ( typeDataPage == null )
			throw new ArgumentException(string.Format("StructPage: Cтраница свойств данного типа \"{0}\" отсутствует в репозитории",  vdeWorkName), pageTypeName );
		return ( typeDataPage );
	}

	/// <summary>
	/// Adds one tab for a page type at the given position, keyed by the page type name, which later
	/// serves as tabPage.Name in CreateDataPageObject. Its caption and icon come from the type's
	/// public static fields CaptionResName and IconResName, which GetValue(null) reads. It returns
	/// false without changes when there is no TabControl or when a tab with that key already
	/// exists.
	/// </summary>
	private bool InsertDataPageTab(string pageTypeName, int index)
	{
		if (m_DataPages == null)
			return (false);

		// The type is resolved before the duplicate check, so even a name that is already present
		// must be resolvable or this throws.
		Type typeDataPage = GetDataPageType(pageTypeName);

		FieldInfo pageCaptionResNameField = typeDataPage.GetField("CaptionResName");
		string pageCaptionResName = (string)pageCaptionResNameField.GetValue(null);
		FieldInfo pageIconResNameField = typeDataPage.GetField("IconResName");
		string pageIconResName = (string)pageIconResNameField.GetValue(null);

		if (m_DataPages.TabPages.ContainsKey(pageTypeName))
			return (false);

		// name of dummy control on tabpage serves as a link to datapage's type
		m_DataPages.TabPages.Insert(index, pageTypeName, ResourceLoaderStr.GetString(pageCaptionResName));

		// Each icon is added to the tab control's image list once per resource name; a null icon
		// leaves the tab without an image.
		if (m_DataPages.ImageList.Images.ContainsKey(pageIconResName) == false)
		{
			Icon iconResource = ResourceLoaderGra.GetIcon(pageIconResName);
			if (iconResource != null)
				m_DataPages.ImageList.Images.Add(pageIconResName, iconResource);
		}

		// Insert does not return the new tab, so it is looked up again by key.
		TabPage tabPage = m_DataPages.TabPages[m_DataPages.TabPages.IndexOfKey(pageTypeName)];
		tabPage.UseVisualStyleBackColor = true;
		tabPage.ImageKey = pageIconResName;

		return (true);
	}

	// private section for events

	private void DataPagesDeselectingEventHandler(object sender, TabControlCancelEventArgs args)
	{
		// Runs before the current tab is left. It cancels the switch when the user cancels saving,
		// when saving fails, or when a VDException is raised; otherwise the page's toolbar is
		// unbound and the page hidden.
		TabPage tabPage = args.TabPage;

		if (tabPage == null)
			return;
		if ((tabPage.Tag == null) || (tabPage.Tag is DataPage == false))
			return;

		DataPage dataPage = (DataPage)tabPage.Tag;

		try
		{
			if (SaveAndQuitDatapage(tabPage) == false)
			{
				args.Cancel = true;
				return;
			}

			UnbindDataPageToolBarFromMainToolbar(dataPage);
		}
		catch (VDException ex)
		{
			MainForm.TreatVDException(ex);
			args.Cancel = true;
			return;
		}

		dataPage.Hide();
	}

	private void DataPagesSelectedEventHandler(object sender, TabControlEventArgs args)
	{
		// Skipped during CreateDataPageTabSet; it also does nothing while CurrentDataObject is
		// null, which is always the case in this base class.
		if (m_IsTabSetUpdating == true)
			return;

		TabPage tabPage = args.TabPage;

		if (tabPage == null)
			return;

		if (CurrentDataObject == null)
			return;

		tabPage.Show();

		try
		{
			// Creates the page on first visit and loads the current object into it. On a
			// VDException the toolbar is not bound and the page is not shown.
			RefreshDataOnCurrentPage();
		}
		catch (VDException ex)
		{
			MainForm.TreatVDException(ex);
			return;
		}

		DataPage dataPage = tabPage.Tag as DataPage;
		if ((dataPage != null) && (dataPage.IsDisposed == false))
		{
			BindDataPageToolBarToMainToolbar(dataPage);

			dataPage.Show();
			dataPage.Parent.Focus();
		}
	}

	/// <summary>
	/// Filters page types by Program.WorkLevel using cumulative thresholds. Level 0 allows
	/// everything. Level 1 blocks all three groups, level 2 blocks the last two groups, level 3
	/// blocks only the last group, and levels 4 and above allow everything. For example,
	/// "DPPointLocus" is refused at level 2 but allowed at level 3. The names are matched as
	/// substrings.
	/// </summary>
	private bool CanDataPageBeCreated(string pageTypeName)
	{
		int workLevel = Program.WorkLevel;

		if (workLevel == 0) // полный доступ в данный режим
			return (true);

		//////////////////////////////////////////////////////////////////////
		bool canCreate;
		// workLevel имеет ограниченность, должны быть ограничения в работе
		canCreate = true;

		// если workLevel == 1
		if (workLevel < 2)
		{
			canCreate &= (!pageTypeName.Contains("DPPointSignals") && !pageTypeName.Contains("DPPointEnvelopes"));
		}
		if (workLevel < 3)
		{
			canCreate &= (!pageTypeName.Contains("DPPointOrbits") && !pageTypeName.Contains("DPPointFullSpectra")
				&& !pageTypeName.Contains("DPLongSignals") && !pageTypeName.Contains("DPBumpTestData")
				&& !pageTypeName.Contains("DPAPFDeviceData") && !pageTypeName.Contains("DPPointLocus"));
		}
		if (workLevel < 4)
		{
			canCreate &= (!pageTypeName.Contains("DPDiagRep") && !pageTypeName.Contains("DPMachineFastTrends")
				&& !pageTypeName.Contains("DPPointFastTrends") && !pageTypeName.Contains("DPPointStopways"));
		}
		return (canCreate);
	}

	// protected section

	protected RefTable RefTable
	{
		get { return ( ModeWindow1DB.RefTable ); }
	}

	/// <summary>
	/// Write-only; it shows the path in the main form's status label and refreshes the label's
	/// strip at once.
	/// </summary>
	protected string PathToCurrentObject
	{
		set
		{
			if ( m_lblObjectPath != null )
			{
				m_lblObjectPath.Text = value;
				m_lblObjectPath.Owner.Refresh();
			}
		}
	}

	/// <summary>
	/// For example "DPX" becomes "DPX@ReadOnly", which yields a read-only page of the same type.
	/// </summary>
	protected static string ReadOnlyDataPage(string dataPageTypeName)
	{
		return (dataPageTypeName + mc_ReadOnly);
	}

	/// <summary>
	/// Adds the GUI element and handlers to a named command of the main command controller; the
	/// name must exist in Commands.
	/// </summary>
	protected void BindToMainCommand(string cmdName, object guiInstance, Command.ExecuteHandler hExecute,
									 Command.UpdateHandler hUpdate)
	{
		Command commandCurr = m_MainCmdController.Commands[cmdName];
		commandCurr.CommandInstances.Add(guiInstance);
		commandCurr.AddHandlers(hExecute, hUpdate);
	}

	/// <summary>
	/// Resets the command to visible and enabled before detaching, so a page that hid or disabled
	/// it leaves it in its default state. It does nothing before InitializeContext has set the
	/// controller.
	/// </summary>
	protected void UnbindFromMainCommand(string cmdName, object guiInstance, Command.ExecuteHandler hExecute,
										 Command.UpdateHandler hUpdate)
	{
		if (m_MainCmdController == null)
			return;

		Command commandCurr = m_MainCmdController.Commands[cmdName];
		// сбрасываем доступность по умолчанию
		commandCurr.Visible = true;
		commandCurr.Enabled = true;
		// снимаем статус доступности с данных команд для тек. страницы
		commandCurr.CommandInstances.Remove(guiInstance);
		commandCurr.RemoveHandlers(hExecute, hUpdate);
	}

	/// <summary>
	/// Moves the node's TreeView onto the shared static image list and stores each icon once under
	/// its IconName. A second node with the same IconName therefore reuses the first icon. Nodes
	/// without an icon are left untouched.
	/// </summary>
	protected void AssignStructNodeIconToTreeNode(StructNode structNode, TreeNode treeNode)
	{
		if (structNode.NodeIcon != null)
		{
			if (treeNode.TreeView.ImageList != m_Images16x16)
				treeNode.TreeView.ImageList = m_Images16x16;

			if (m_Images16x16.Images.ContainsKey(structNode.IconName) == false)
				m_Images16x16.Images.Add(structNode.IconName, (Icon)structNode.NodeIcon);

			treeNode.ImageKey = structNode.IconName;
			treeNode.SelectedImageKey = structNode.IconName;
		}
	}

	/// <summary>
	/// Returns true when the tab may be left: there is no page, the page is unchanged, the user
	/// chose No (changes are discarded by clearing IsChanged), or the save succeeded. It returns
	/// false on Cancel or a failed save.
	/// </summary>
	protected bool TrySaveDataPage(TabPage tabPage)
	{
		if (tabPage == null)
			return (true);

		DataPage dataPage = (tabPage.Tag as DataPage);
		if (dataPage == null)
			return (true);

		if (dataPage.IsChanged == false)
			return (true);

		// натяжка - но это обертка над MessageBox a-la IDE
		string tabName = tabPage.Text;
		DialogResult saveChanges = VdeSaveBox.Show(this, tabName);
		// Repaints the main form right after the dialog closes, before any long save begins.
		MainForm.TheForm.Update();

		switch (saveChanges)
		{
			case DialogResult.Cancel:
				return (false);

			case DialogResult.No:
				dataPage.IsChanged = false;
				return (true);

			case DialogResult.Yes:
				// Перед сохранением данных проверяем введённые данные на корректность
				if (dataPage.IsDataError())
				{
					string message = ResourceLoaderStr.GetString("InvalidDataWarningText");
					DialogResult result = MessageBox.Show(this, message,
														  tabName, MessageBoxButtons.YesNo,
														  MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
					MainForm.TheForm.Update();
					// On invalid data nothing is saved and IsChanged stays set; the user's Yes
					// only allows leaving the page without saving.
					return (result == DialogResult.Yes);
				}

				MainForm.UseWaitCursorForLongOperation();
				if (dataPage.SaveDataTo(CurrentDataObject) == false)
					return (false);
				dataPage.IsChanged = false;
				break;
		}
		return (true);
	}

	/// <summary>
	/// Попытка перед закрыванием закладки закрыть данные на текущей странице
	/// </summary>
	/// <param name="tabPage"></param>
	/// <returns></returns>
	protected bool SaveAndQuitDatapage(TabPage tabPage)
	{
		// Loaded data is freed only after a successful save decision, so a cancelled switch keeps
		// the page's data.
		if (TrySaveDataPage(tabPage) == false)
			return (false);

		if (tabPage != null)
			if (tabPage.Tag is DataPage)
			{
				DataPage dataPage = (tabPage.Tag as DataPage);

				// перед закрытием страницы освобождаем использованную память
				dataPage.FreeDataLoaded();
			}

		return (true);
	}

	/// <summary>
	/// No is the default button, so pressing Enter does not confirm the deletion.
	/// </summary>
	protected bool AskDeleteObject(string objectName)
	{
		string caption = ResourceLoaderStr.GetString("AskDeleteObjectCaption");
		string messageFormat = ResourceLoaderStr.GetString("AskDeleteObjectMessageFmt");
		string messageText = string.Format(messageFormat, objectName);

		DialogResult decision = MessageBox.Show(this, messageText, caption, MessageBoxButtons.YesNo,
												MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
		MainForm.TheForm.Update();

		return (decision == DialogResult.Yes);
	}

	// multiple pages simultaneously used

	protected void UseMultiDatapageWork()
	{
		// Calling this twice throws, which prevents the tab handlers from being attached twice.
		if (m_MultiDatapageWorkUsed == true)
			throw new InvalidOperationException("UseMultiDatapageWork()");

		if (m_DataPages != null)
		{
			m_DataPages.Deselecting += new TabControlCancelEventHandler(DataPagesDeselectingEventHandler);
			m_DataPages.Selected += new TabControlEventHandler(DataPagesSelectedEventHandler);
		}
		m_MultiDatapageWorkUsed = true;
	}

	protected void UnuseMultiDatapageWork()
	{
		if (m_MultiDatapageWorkUsed == false)
			return;

		if (m_DataPages != null)
		{
			// Removing with a new delegate works because delegates compare equal by target and
			// method.
			m_DataPages.Deselecting -= new TabControlCancelEventHandler(DataPagesDeselectingEventHandler);
			m_DataPages.Selected -= new TabControlEventHandler(DataPagesSelectedEventHandler);
		}
		m_MultiDatapageWorkUsed = false;
	}

	/// <summary>
	/// Rebuilds the tab set from the given names; null removes every page. In smart mode the names
	/// are first qualified with the namespace, which rewrites the caller's array in place. Tabs no
	/// longer listed are deleted, and permitted missing tabs are inserted at positions that count
	/// only permitted names. The finally block clears the updating flag and hides the TabControl
	/// when no tabs remain.
	/// </summary>
	protected void CreateDataPageTabSet(string[] pageTypeNames)
	{
		try
		{
			m_IsTabSetUpdating = true;
			if (pageTypeNames == null)
			{
				RemoveAllDataPages();
				return;
			}

			if (m_SmartRecreateTabs == true)
			{
				string strCurSelected = "";
				if (m_DataPages.SelectedTab != null)
					strCurSelected = m_DataPages.SelectedTab.Text;

				for ( int i = 0; i < pageTypeNames.Length; i++ )
					if (!pageTypeNames[ i ].Contains( "Zenledor.VDE." ))
						pageTypeNames[ i ] = "Zenledor.VDE." + pageTypeNames[ i ];

				for ( int i = m_DataPages.TabPages.Count - 1; i >= 0; i-- )
				{
					TabPage tabPage = m_DataPages.TabPages[ i ];
					bool pageFound = false;
					for ( int n = 0; n < pageTypeNames.Length; n++ )
						if ( tabPage.Name == pageTypeNames[ n ] )
							pageFound = true;
					if ( pageFound == false )
					{
						DeleteDataPageObject( m_DataPages.TabPages[ i ] );
						m_DataPages.TabPages.RemoveAt( i );
					}
				}

				// Starts at -1 so that the first permitted name goes to index 0. For example, with
				// names [A, B, C] where B is refused, A goes to index 0 and C to index 1.
				int pageCount = -1;
				for ( int n = 0; n < pageTypeNames.Length; n++ )
					if (CanDataPageBeCreated(pageTypeNames[n]) == true)
					{
						pageCount++;
						if ( !m_DataPages.TabPages.ContainsKey( pageTypeNames[ n ] ))
							InsertDataPageTab( pageTypeNames[ n ], pageCount );
					}

				// Tries to reselect the previously selected tab by its caption text.
				bool curTabFound = false;
				for ( int i = m_DataPages.TabPages.Count - 1; i >= 0; i-- )
					if ( m_DataPages.TabPages[ i ].Text == strCurSelected )
					{
						m_DataPages.SelectedTab = m_DataPages.TabPages[ i ];
						curTabFound = true;
						break;
					}

				// The last page saved in settings for this derived view is read and cleared on
				// every call, even when the previous tab was found, so it is applied at most once.
				if ( this is StructPageAnalysis )
				{
					strCurSelected = Properties.Settings.Default.LastDataPage_ModeAnalysis;
					Properties.Settings.Default.LastDataPage_ModeAnalysis = string.Empty;
				}
				else if ( this is StructPageConfigElements )
				{
					strCurSelected = Properties.Settings.Default.LastDataPage_ConfigElements;
					Properties.Settings.Default.LastDataPage_ConfigElements = string.Empty;
				}
				else if ( this is StructPageConfigMachines )
				{
					strCurSelected = Properties.Settings.Default.LastDataPage_ConfigMachines;
					Properties.Settings.Default.LastDataPage_ConfigMachines = string.Empty;
				}
				else if ( this is StructPageConfigPlants )
				{
					strCurSelected = Properties.Settings.Default.LastDataPage_ConfigPlants;
					Properties.Settings.Default.LastDataPage_ConfigPlants = string.Empty;
				}
				else if ( this is StructPageRtMain )
				{
					strCurSelected = Properties.Settings.Default.LastDataPage_ModeRT;
					Properties.Settings.Default.LastDataPage_ModeRT = string.Empty;
				}

				if ( !curTabFound && !string.IsNullOrEmpty( strCurSelected ))
				{
					for ( int i = m_DataPages.TabPages.Count - 1; i >= 0; i-- )
						if (m_DataPages.TabPages[i].Text == strCurSelected )
						{
							m_DataPages.SelectedTab = m_DataPages.TabPages[ i ];
							curTabFound = true;
							break;
						}
				}

				// Falls back to the first tab. A page created earlier is shown explicitly, because
				// the Selected handler is suppressed during the rebuild.
				if ( !curTabFound && m_DataPages.TabPages.Count > 0 )
				{
					m_DataPages.SelectedTab = m_DataPages.TabPages[ 0 ];
					if ( m_DataPages.SelectedTab.Tag is DataPage )
						( m_DataPages.SelectedTab.Tag as DataPage ).Show();
				}
			}
			else
			{
				RemoveAllDataPages();

				int pageCount = -1;
				for ( int n = 0; n < pageTypeNames.Length; n++ )
					if ( CanDataPageBeCreated ( pageTypeNames[ n ] ) == true )
					{
						pageCount++;
						InsertDataPageTab( pageTypeNames[ n ], pageCount );
					}
			}

			m_DataPages.Update();
		}
		finally
		{
			m_IsTabSetUpdating = false;
			m_DataPages.Visible = m_DataPages.TabPages.Count > 0;
			m_DataPages.Update();
		}
	}

	/// <summary>
	/// Creates the page control for a tab from the tab's name, unless the tab already holds one. It
	/// then fills the tab with it, subscribes to its ExternalDataChanged event, stores it in Tag
	/// and binds its toolbar. A null tab throws ArgumentException.
	/// </summary>
	protected void CreateDataPageObject(TabPage tabPage)
	{
		if (tabPage == null)
			throw new ArgumentException("CreateDataPageObject() [in] tabPage is null", "tabPage");

		if ( tabPage.Tag is DataPage )  // уже создано
			return;

		string pageTypeName = tabPage.Name;
		Type dataPageType = GetDataPageType(pageTypeName);

		DataPage dataPage;
		try
		{
			// Activator wraps constructor exceptions in TargetInvocationException, so an inner
			// VDException is rethrown to reach callers that catch VDException.
			dataPage = (Activator.CreateInstance(dataPageType) as DataPage);
		}
		catch (Exception ex)
		{
			// гнусная вынужденная тема, но что поделаешь
			if (ex.InnerException is VDException)
				throw (ex.InnerException);
			throw;
		}

		bool readOnly = pageTypeName.EndsWith(mc_ReadOnly);
		if ( readOnly )
			dataPage.MakeReadOnly();

		dataPage.Size = tabPage.ClientSize;
		tabPage.Controls.Add(dataPage);

		dataPage.Dock = DockStyle.Fill;
		dataPage.ExternalDataChanged += ExternalDataChangedEventHandler;
		
		tabPage.Tag = dataPage;

		BindDataPageToolBarToMainToolbar( dataPage );
	}

	/// <summary>
	/// Удаление страницы, если она была создана
	/// </summary>
	/// <param name="tabPage"></param>
	protected void DeleteDataPageObject(TabPage tabPage)
	{
		// Tears the page down in order: toolbar, event, control, loaded data, BeforeDestroy,
		// Dispose. Tag is then cleared so the next CreateDataPageObject builds a fresh page.
		if (tabPage.Tag is DataPage)
		{
			DataPage dataPage = (DataPage)tabPage.Tag;

			UnbindDataPageToolBarFromMainToolbar(dataPage);

			dataPage.ExternalDataChanged -= ExternalDataChangedEventHandler;
			tabPage.Controls.Remove(dataPage);
			// the call only initiates freeing the memory. GC decides when to really delete the object
			dataPage.FreeDataLoaded();
			dataPage.BeforeDestroy();
			dataPage.Dispose();

			tabPage.Tag = null;
		}
	}

	protected void ClearAllDataPages(bool clearSelected)
	{
		if ( m_DataPages == null ) return;

		foreach (TabPage tabPage in m_DataPages.TabPages)
		{
			// With clearSelected false, the page on the selected tab is kept.
			if (clearSelected || tabPage != m_DataPages.SelectedTab)
				DeleteDataPageObject(tabPage);
		}
	}

	protected void RemoveAllDataPages()
	{
		if ( m_DataPages == null ) return;

		ClearAllDataPages(true);

		// The selection is cleared before the tabs are removed one by one.
		m_DataPages.SelectedIndex = -1;
		while (m_DataPages.TabCount > 0)
			m_DataPages.TabPages.RemoveAt(0);

		m_DataPages.Refresh();
	}

	/// <summary>
	/// Frees any data the selected page holds, creates the page if needed, and loads
	/// CurrentDataObject into it. It does nothing when no tab is selected.
	/// </summary>
	protected void RefreshDataOnCurrentPage()
	{
		if (m_DataPages.TabCount == 0 || m_DataPages.SelectedTab == null)
			return;

		// we need to free any memory reserved for this DataPage before reading new data
		//      or at least try to.
		DataPage dataPage = (m_DataPages.SelectedTab.Tag as DataPage);
		if (dataPage != null)
			dataPage.FreeDataLoaded();

		CreateDataPageObject(m_DataPages.SelectedTab);
		dataPage = (m_DataPages.SelectedTab.Tag as DataPage);

		if ( dataPage == null ) return;

		MainForm.UseWaitCursorForLongOperation();
		dataPage.LoadDataFrom(CurrentDataObject);
	}

	///////////////////////////////////////////////////////////////////////////

	protected void ShowRenamingWarnNameExists(string objectTypeStringResID)
	{
		string title = ResourceLoaderStr.GetString("ObjectRenamingTitle");
		string message = ResourceLoaderStr.GetString("ObjectRenamingNameExistsTextFmt");
		string objectTypeDisplayName = ResourceLoaderStr.GetString(objectTypeStringResID);

		MessageBox.Show(string.Format(message, objectTypeDisplayName),
						title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
	}

	// statics

	protected static void BindDataPageToolBarToMainToolbar(DataPage dataPage)
	{
		// Only pages that provide a MainToolbar are merged into the main form's toolbar; a layout
		// pass follows the merge.
		if (dataPage.MainToolbar != null)
		{
			MainForm.TheForm.BindToolStrip(dataPage.MainToolbar);
			dataPage.PerformLayout();
		}
	}

	protected static void UnbindDataPageToolBarFromMainToolbar(DataPage dataPage)
	{
		if (dataPage.MainToolbar != null)
			MainForm.TheForm.UnbindToolStrip(dataPage.MainToolbar);
	}

	// virtual section

	/// <summary>
	/// Этап подготовки - загрузка пиктограмм, локализация.
	/// </summary>
	protected virtual void LocalizeAndLoadImages()
	{
		// implement in each derived class
	}

	// virtual

	protected virtual object CurrentDataObject
	{
		// Null in this base class; derived views return the object whose data the pages load and
		// save.
		get
		{
			return (null);
		}
	}

	// virtual private section
	protected virtual void ExternalDataChangedEventHandler(object sender, EventArgs args)
	{
		// implement in each derived class
	}

	// virtual public section

	/// <summary>
	/// Начало редактирования - установка зависимостей от формы.
	/// </summary>
	public virtual void InitializeContext(TabControl tabDataPages, MainForm mainForm)
	{
		// The dependencies are stored before LocalizeAndLoadImages runs, so overrides can rely on
		// them; the status label is cleared.
		m_DataPages = tabDataPages;
		m_MainCmdController = mainForm.CmdController;
		m_lblObjectPath = mainForm.lblCurrentObject;
		PathToCurrentObject = "";
		LocalizeAndLoadImages();
	}

	/// <summary>
	/// Раскрытие встроенного окна.
	/// </summary>
	public virtual void BeginWork()
	{
		// Throws unless a derived class overrides it.
		throw (new NotSupportedException());
	}

	/// <summary>
	/// Закрытие встроенного окна
	/// </summary>
	/// <param name="noSave">а) "Да" – сохранить, но только если данные были изменены;
	///   б) "Нет" - не сохранять;
	///   в) "Отмена" – отмена выхода (известными внутренними средствами в диалоге не обрабатывается)</param>
	/// <returns></returns>
	public virtual bool TryEndWork(bool noSave)
	{
		// Throws unless a derived class overrides it.
		throw (new NotSupportedException());
	}

	/// <summary>
	/// Обновление вида панелей Toolbars на активных страницах данных 
	/// </summary>
	public virtual void UpdateToolBarLook()
	{
		if (m_DataPages == null)
			return;

		// Only tabs whose page has already been created are updated.
		for (int i = 0; i < m_DataPages.TabCount; i++)
		{
			DataPage dataPage = m_DataPages.TabPages[i].Tag as DataPage;
			if (dataPage != null)
				dataPage.UpdateToolBarLook();
		}
	}

	/// <summary>
	/// Тестирование структурное дерево. В данный момент класс не отличается.
	/// </summary>
	public virtual DBTreeControl NavigableTree
	{
		get
		{
			return (null);
		}
	}

	protected override void Dispose(bool disposing)
	{
		// Disposes the designer container, then the base control.
		if (disposing && (components != null))
			components.Dispose();
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		this.SuspendLayout();
		this.AutoScaleMode = AutoScaleMode.Inherit;
		this.DoubleBuffered = true;
		this.Name = "StructPage";
		this.Size = new Size(284, 376);
		this.ResumeLayout(false);
	}
}
} // namespace
