/*
 * Edits the calculated parameters, formulas and bands of a wave (Cpb) signal and an envelope (Env)
 * signal, shown in a tree of four reused group nodes beside a property grid. SetData passes each
 * incoming signal through Cloner.Clone and turns its collections into child nodes. GetData
 * renumbers those nodes and rebuilds the collections from them. Menu commands and grid edits
 * change the tree, add a record to the shared undo list and raise DataChangedEvent. Bounds,
 * reference tables, events and the undo list live in one CommonData that every node holds. SetBD
 * must come before SetData for any group to appear, and SetConfig restores the selection only
 * after SetData.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using System.Collections;
using System.Reflection;
using Zenledor.AstdGUITools;
using Zenledor.DomainObjects;

namespace Zenledor.PointEditors
{
    /// <summary>
    /// Редактор параметров контрольной точки
    /// </summary>
    public partial class PointParameterEditor : UserControl
        , IPEUISetup
        , IPEConfig
        , IPERefTables
        , IPEParametersBoundsAndDefaults
        , IPEDataParameters
        , IPEEvents
    {
        //------------------------------------
        private CmdController m_CmdController = new CmdController();
        /// <summary>
        /// One entry per BindToAction call, pairing an action with the outside object bound to it.
        /// UnbindFromAction walks this list to find what to detach, so the editor's own menu items,
        /// which are never added here, stay bound.
        /// </summary>
        private List<ExtActionData> m_ExtActionsList = new List<ExtActionData>();

        /// <summary>
        /// The single CommonData handed to every tree node this editor builds. Nodes reach the four
        /// group nodes, the bounds and defaults, the reference tables, the event delegates and the
        /// undo list through it. Nodes keep the reference given to their constructor, so replacing
        /// this object would leave them holding the old one.
        /// </summary>
        private CommonData m_ComData = new CommonData();
        /// <summary>
        /// Names of the grid properties that are expanded, kept in one reusable list. The list is
        /// read from the grid before a selection change and pushed back after it. SetConfig loads
        /// it, GetConfig saves it and SetData empties it.
        /// </summary>
        private List<string> m_ExpandedPropertiesList = new List<string>();
        /// <summary>
        /// Becomes true after the first successful copy in this instance. No code here sets it back
        /// to false, so once it is set, Paste depends only on what the clipboard holds and on the
        /// selected group.
        /// </summary>
        private bool CopyOp;
        //------------------------------------

        #region Инициализация
        public PointParameterEditor()
        {
            // Creates the designer controls. Every later step in this constructor uses them
            // (propertyGrid, imgList, the menu items), so this call has to stay first.
            InitializeComponent();

            #region Подключение к GridView
            //Получение ссылки на GridView
            foreach(Control ctrl in propertyGrid.Controls)
            {
                // The property grid's internal view control is found by its full type name,
                // compared without regard to case, because that type is not public. Its private
                // "serviceProvider" field is then replaced by a PropertyGridServiceProvider bound
                // to this grid. If a framework build renames or drops the field, GetField returns
                // null and the replacement is skipped, so the grid keeps its own provider.
                if(String.Compare(ctrl.GetType().FullName,
                    "System.Windows.Forms.PropertyGridInternal.PropertyGridView",
                    true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    // The field is read by reflection with NonPublic | Instance flags, since it is
                    // neither public nor static.
                    FieldInfo fi = ctrl.GetType().GetField("serviceProvider",
                        BindingFlags.NonPublic | BindingFlags.Instance);
                    if(fi != null)
                    {
                        fi.SetValue(ctrl,
                            new PropertyGridServiceProvider(propertyGrid));
                    }
                }
            }
            #endregion

            #region Инициализация изображений и команд
            //создаем пустые картинки
            for(int i = 0; i < Enum.GetValues(typeof(ImageIndex)).Length; i++)
            {
                // One blank 16x16 bitmap goes in for every ImageIndex value, so each index a node
                // can ask for exists before any image is loaded. LoadImage later replaces these
                // slots in place. Adding images here in any other count or order would shift the
                // indexes.
                imgList.Images.Add(new Bitmap(imgList.ImageSize.Width, imgList.ImageSize.Height));
            }
            
            // Each action is registered once with its execute and update handlers, keyed by its
            // enum name. The update handlers run from treView_MouseDown before a context menu
            // opens, so the menus show states worked out for the node that was just clicked.
            AddCommand(PEUserAction.CreateAverage, createAverageMenuItem,
                CreateAverageExecuteHandler, CreateAverageUpdateHandler);
            AddCommand(PEUserAction.CreatePeak, createPeakMenuItem,
                CreatePeakExecuteHandler, CreatePeakUpdateHandler);
            AddCommand(PEUserAction.CreatePkPk, creatPeakPeakMenuItem,
                CreatePeakPeakExecuteHandler, CreatePeakPeakUpdateHandler);
            AddCommand(PEUserAction.CreateCrest, createCrestMenuItem,
                CreateCrestExecuteHandler, CreateCrestUpdateHandler);
            AddCommand(PEUserAction.CreateSkewness, createSkewnessMenuItem,
                CreateSkewnessExecuteHandler, CreateSkewnessUpdateHandler);
            AddCommand(PEUserAction.CreateKurtosis, createKurtosisMenuItem,
                CreateKurtosisExecuteHandler, CreateKurtosisUpdateHandler);
            AddCommand(PEUserAction.CreateEqPeak, createEqPeakMenuItem,
                CreateEqPeakExecuteHandler, CreateEqPeakUpdateHandler);
            AddCommand(PEUserAction.CreateEqPeakPeak, createEqPeakPeakMenuItem,
                CreateEqPeakPeakExecuteHandler, CreateEqPeakPeakUpdateHandler);
            AddCommand(PEUserAction.CreateWaveRms, createWaveRmsMenuItem,
                CreateWaveRmsExecuteHandler, CreateWaveRmsUpdateHandler);
            AddCommand(PEUserAction.CreateFormula, createFormulaMenuItem,
                CreateFormulaExecuteHandler, CreateFormulaUpdateHandler);
                
            // The band update handlers set only Visible. The remainder band is the one exception
            // and also sets Enabled.
            AddCommand(PEUserAction.CreateAbsBand, createAbsBandMenuItem2,
                CreateAbsBandExecuteHandler, CreateAbsBandUpdateHandler);
            AddCommand(PEUserAction.CreateRelBandPerc, createRelBandPerMenuItem1,
                CreateRelBandPercExecuteHandler, CreateRelBandPercUpdateHandler);
            AddCommand(PEUserAction.CreateRelBandHz, createRelBandHzMenuItem1,
                CreateRelBandHzExecuteHandler, CreateRelBandHzUpdateHandler);
            AddCommand(PEUserAction.CreateRemainBand, createRemainderMenuItem,
                CreateRemainBandExecuteHandler, CreateRemainBandUpdateHandler);
                
            // These two create bands under the envelope spectrum group, and their update handlers
            // look only at that group.
            AddCommand(PEUserAction.CreateModulFactorPerc, createModulationFactorPerMenuItem,
                CreateModulationFactorPerExecuteHandler, CreateModulationFactorPerUpdateHandler);
            AddCommand(PEUserAction.CreateModulFactorHz, createModulationFactorHzMenuItem,
                CreateModulationFactorHzExecuteHandler, CreateModulationFactorHzUpdateHandler);

            // Delete and the two moves act on treView.SelectedNode, and each pushes an undo record
            // after it runs.
            AddCommand(PEUserAction.EditDelete, deleteParameterMenuItem,
                DeleteExecuteHandler, DeleteUpdateHandler);
            AddCommand(PEUserAction.EditMoveUp, moveUpParameterMenuItem,
                MoveUpExecuteHandler, MoveUpUpdateHandler);
            AddCommand(PEUserAction.EditMoveDown, moveDownParameterMenuItem,
                MoveDownExecuteHandler, MoveDownUpdateHandler);

            // Copy and Paste exchange data through the system clipboard, using the ClipboardData
            // class below. Paste is bound to four menu items in total.
            AddCommand(PEUserAction.EditCopy, copyParameterMenuItem,
                CopyExecuteHandler, CopyUpdateHandler);
            AddCommand(PEUserAction.EditPaste, pasteParameterMenuItem,
                PasteExecuteHandler, PasteUpdateHandler);
            // This overload only attaches a menu item to a command that already exists, so it must
            // run after the matching four-argument call. Here that is the EditPaste registration
            // just above; moving it earlier would give it a null command.
            AddCommand(PEUserAction.EditPaste, pasteParameterMenuItem1);
            AddCommand(PEUserAction.EditPaste, pasteParameterMenuItem2);
            AddCommand(PEUserAction.EditPaste, pasteParameterMenuItem3);

            AddCommand(PEUserAction.EditUndo, undoMenuItem1,
                UndoExecuteHandler, UndoUpdateHandler);
            // The extra undo and redo items share the command made from undoMenuItem1 and
            // redoMenuItem1. All four context menus therefore enable, disable and run together.
            AddCommand(PEUserAction.EditUndo, undoMenuItem2);
            AddCommand(PEUserAction.EditUndo, undoMenuItem3);
            AddCommand(PEUserAction.EditUndo, undoMenuItem4);
            AddCommand(PEUserAction.EditRedo, redoMenuItem1,
                RedoExecuteHandler, RedoUpdateHandler);
            AddCommand(PEUserAction.EditRedo, redoMenuItem2);
            AddCommand(PEUserAction.EditRedo, redoMenuItem3);
            AddCommand(PEUserAction.EditRedo, redoMenuItem4);
            #endregion

            #region Инициализация данных
            // The spectrum node is created first because the wave node takes it in its constructor
            // and keeps its WaveDO there. Both nodes are built once and reused by every SetData.
            m_ComData.SpectrumTreeNode = new SpectrumTreeNode(propertyGrid, m_ComData);
            m_ComData.WaveTreeNode = new WaveTreeNode(m_ComData.SpectrumTreeNode, propertyGrid, m_ComData);

            // The envelope pair follows the same order: EnvelopeTreeNode keeps its EnvelopeDO in
            // the envelope spectrum node passed here.
            m_ComData.EnvelopeSpectrumTreeNode = new EnvelopeSpectrumTreeNode(propertyGrid, m_ComData);
            m_ComData.EnvelopeTreeNode = new EnvelopeTreeNode(m_ComData.EnvelopeSpectrumTreeNode, propertyGrid, m_ComData);
            #endregion

            //Заполение интерфейса языковыми строками
            UpdateLanguageStrings();
        }

        /// <summary>
        /// Порождает новую команду, привязанную к пункту меню
        /// </summary>
        private void AddCommand(PEUserAction actionID, object instance,
            Command.ExecuteHandler handlerExecute, Command.UpdateHandler handlerUpdate)
        {
            // Commands are keyed by the enum name of the action. Only the first registration
            // supplies the execute and update handlers; later calls for the same action just add
            // another bound instance.
            Command cmd = m_CmdController.Commands[actionID.ToString()];
            if(cmd == null)
            {
                cmd = new Command(actionID.ToString(),
                    handlerExecute, handlerUpdate);
                m_CmdController.Commands.Add(cmd);
            }
            // The instance is added even when it is already listed. Unlike BindToAction, no Remove
            // comes first, so binding the same item twice here would list it twice.
            cmd.CommandInstances.Add(instance);
        }
        // <summary>
        // Привязывает команду к пункту меню
        // </summary>
        private void AddCommand(PEUserAction actionID, object instance)
        {
            // No null check is made here, so the command must already be registered by the
            // overload that takes handlers.
            Command cmd = m_CmdController.Commands[actionID.ToString()];
            cmd.CommandInstances.Add(instance);
        }

        /// <summary>
        /// Sets each menu item's text from ResourceLoaderStr by key. The three create submenu
        /// headers and the parameter menu's create item share the "Create" key, and every copy of
        /// Paste, Undo and Redo gets the same text. Only the constructor calls this, so the texts
        /// reflect the resources at that moment.
        /// </summary>
        private void UpdateLanguageStrings()
        {
            createSignalMenuItem.Text = ResourceLoaderStr.GetString("Create");
            createAverageMenuItem.Text = ResourceLoaderStr.GetString("ValueTypeAverage");
            createPeakMenuItem.Text = ResourceLoaderStr.GetString("ValueTypePeak");
            creatPeakPeakMenuItem.Text = ResourceLoaderStr.GetString("ValueTypePeakPeak");
            createCrestMenuItem.Text = ResourceLoaderStr.GetString("ValueTypeCrest");
            createSkewnessMenuItem.Text = ResourceLoaderStr.GetString("ValueTypeSkewness");
            createKurtosisMenuItem.Text = ResourceLoaderStr.GetString("ValueTypeKurtosis");
            createEqPeakMenuItem.Text = ResourceLoaderStr.GetString("ValueTypeEqPeak");
            createEqPeakPeakMenuItem.Text = ResourceLoaderStr.GetString("ValueTypeEqPeakPeak");
            createWaveRmsMenuItem.Text = ResourceLoaderStr.GetString("ValueTypeWaveRms");
            createFormulaMenuItem.Text = ResourceLoaderStr.GetString("ValueTypeFormula");
            createBandMenuItem1.Text = ResourceLoaderStr.GetString("Create");
            createAbsBandMenuItem2.Text = ResourceLoaderStr.GetString("AbsoluteBand");
            createRelBandPerMenuItem1.Text = ResourceLoaderStr.GetString("RelativeBandPer");
            createRelBandHzMenuItem1.Text = ResourceLoaderStr.GetString("RelativeBandHz");
            createRemainderMenuItem.Text = ResourceLoaderStr.GetString("RemainderBand");
            createBandMenuItem2.Text = ResourceLoaderStr.GetString("Create");
            createModulationFactorPerMenuItem.Text = ResourceLoaderStr.GetString("ValueTypeModulationFactorPer");
            createModulationFactorHzMenuItem.Text = ResourceLoaderStr.GetString("ValueTypeModulationFactorHz");
            createParameterMenuItem.Text = ResourceLoaderStr.GetString("Create");
            deleteParameterMenuItem.Text = ResourceLoaderStr.GetString("Delete");
            moveUpParameterMenuItem.Text = ResourceLoaderStr.GetString("MoveUp");
            moveDownParameterMenuItem.Text = ResourceLoaderStr.GetString("MoveDown");
            copyParameterMenuItem.Text = ResourceLoaderStr.GetString("Copy");
            pasteParameterMenuItem.Text = ResourceLoaderStr.GetString("Paste");
            pasteParameterMenuItem1.Text = ResourceLoaderStr.GetString("Paste");
            pasteParameterMenuItem2.Text = ResourceLoaderStr.GetString("Paste");
            pasteParameterMenuItem3.Text = ResourceLoaderStr.GetString("Paste");
            undoMenuItem1.Text = ResourceLoaderStr.GetString("Undo");
            undoMenuItem2.Text = ResourceLoaderStr.GetString("Undo");
            undoMenuItem3.Text = ResourceLoaderStr.GetString("Undo");
            undoMenuItem4.Text = ResourceLoaderStr.GetString("Undo");
            redoMenuItem1.Text = ResourceLoaderStr.GetString("Redo");
            redoMenuItem2.Text = ResourceLoaderStr.GetString("Redo");
            redoMenuItem3.Text = ResourceLoaderStr.GetString("Redo");
            redoMenuItem4.Text = ResourceLoaderStr.GetString("Redo");
        }
        #endregion

        #region IPEUISetup methods

        /// <summary>
        /// Binds an outside button or menu item to one of this editor's actions. The action must
        /// already be registered in the constructor, or an ArgumentException is thrown.
        /// </summary>
        public void BindToAction(PEUserAction ActionID, object Button)
        {
            // The lookup uses the enum name, the same key AddCommand used, so only actions
            // registered in the constructor are found.
            Command cmd = m_CmdController.Commands[ActionID.ToString()];
            if(cmd == null)
                throw new ArgumentException(ActionID.ToString());

            // Removing before adding keeps a button listed once in the command, even when it is
            // bound twice.
            cmd.CommandInstances.Remove(Button);
            cmd.CommandInstances.Add(Button);
            // ExtActionData is a struct, so its fields are filled on the local copy before the
            // copy is added to the list.
            ExtActionData extAction = new ExtActionData();
            extAction.ActionID = ActionID;
            extAction.Instance = Button;
            // Every binding is also recorded in m_ExtActionsList so UnbindFromAction can find the
            // outside instances later. A button bound twice gets two entries here.
            m_ExtActionsList.Add(extAction);
        }

        /// <summary>
        /// Detaches all outside instances bound to ActionID in one call. For example, two buttons
        /// bound to EditUndo are both removed. An action with no outside bindings changes nothing,
        /// while an action the editor never registered throws ArgumentException.
        /// </summary>
        public void UnbindFromAction(PEUserAction ActionID)
        {
            Command cmd = m_CmdController.Commands[ActionID.ToString()];
            if(cmd == null)
                throw new ArgumentException(ActionID.ToString());

            // The loop runs backwards because entries are removed by index as it goes. It drops
            // every outside instance bound to the action, while the editor's own menu items stay
            // bound.
            for(int i = m_ExtActionsList.Count - 1; i >= 0; i--)
            {
                if(m_ExtActionsList[i].ActionID == ActionID)
                {
                    // If one button was bound twice, the first Remove takes it out of the command
                    // and the second finds nothing to remove. Both list entries are still dropped.
                    cmd.CommandInstances.Remove(m_ExtActionsList[i].Instance);
                    m_ExtActionsList.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Задает пиктограмму
        /// </summary>
        public void LoadImage(PEImage ImageID, Image Img)
        {
            Image img = Img;
            // Node images go into the fixed ImageIndex slots of the tree's image list. Menu images
            // are set directly on the items. Any PEImage value not listed here throws.
            switch(ImageID)
            {
                #region Изображения узлов
                // The node image cases overwrite the blank bitmap in the matching ImageIndex slot.
                // Nodes whose GetImageIndex returns that slot then draw the new picture.
                case PEImage.Wave:
                    imgList.Images[(int)ImageIndex.ByWave] = img;
                    break;
                case PEImage.Spectrum:
                    imgList.Images[(int)ImageIndex.BySpectrum] = img;
                    break;
                case PEImage.Envelope:
                    imgList.Images[(int)ImageIndex.ByEnvelope] = img;
                    break;
                case PEImage.EnvSpectrum:
                    imgList.Images[(int)ImageIndex.ByEnvelopeSpectrum] = img;
                    break;
                // Spectrum bands and envelope spectrum bands also return the CalcParameter index,
                // so this one image serves calculated parameters and every band node.
                case PEImage.Parameter:
                    imgList.Images[(int)ImageIndex.CalcParameter] = img;
                    // The calculated-parameter image is shared by every "create" item that makes a
                    // parameter or a band. Formulas have their own image.
                    createAverageMenuItem.Image = img;
                    createPeakMenuItem.Image = img;
                    creatPeakPeakMenuItem.Image = img;
                    createCrestMenuItem.Image = img;
                    createSkewnessMenuItem.Image = img;
                    createKurtosisMenuItem.Image = img;
                    createEqPeakMenuItem.Image = img;
                    createEqPeakPeakMenuItem.Image = img;
                    createWaveRmsMenuItem.Image = img;
                    createAbsBandMenuItem2.Image = img;
                    createRelBandPerMenuItem1.Image = img;
                    createRelBandHzMenuItem1.Image = img;
                    createRemainderMenuItem.Image = img;
                    createModulationFactorPerMenuItem.Image = img;
                    createModulationFactorHzMenuItem.Image = img;
                    break;
                // Only formula nodes use the MonitoringFormula slot.
                case PEImage.Formula:
                    imgList.Images[(int)ImageIndex.MonitoringFormula] = img;
                    createFormulaMenuItem.Image = img;
                    break;
                #endregion
                #region Изображения элементов меню
                // The menu image cases change only menu items, not imgList, so the tree's node
                // pictures stay as they are.
                case PEImage.EditCreate:
                    createSignalMenuItem.Image = img;
                    createBandMenuItem1.Image = img;
                    createBandMenuItem2.Image = img;
                    createParameterMenuItem.Image = img;
                    break;
                case PEImage.EditCopy:
                    copyParameterMenuItem.Image = img;
                    break;
                case PEImage.EditPaste:
                    pasteParameterMenuItem.Image = img;
                    pasteParameterMenuItem1.Image = img;
                    pasteParameterMenuItem2.Image = img;
                    pasteParameterMenuItem3.Image = img;
                    break;
                case PEImage.EditDelete:
                    deleteParameterMenuItem.Image = img;
                    break;
                case PEImage.EditUndo:
                    undoMenuItem1.Image = img;
                    undoMenuItem2.Image = img;
                    undoMenuItem3.Image = img;
                    undoMenuItem4.Image = img;
                    break;
                case PEImage.EditRedo:
                    redoMenuItem1.Image = img;
                    redoMenuItem2.Image = img;
                    redoMenuItem3.Image = img;
                    redoMenuItem4.Image = img;
                    break;
                case PEImage.EditMoveUp:
                    moveUpParameterMenuItem.Image = img;
                    break;
                case PEImage.EditMoveDown:
                    moveDownParameterMenuItem.Image = img;
                    break;
                #endregion
                default:
                    throw new ArgumentException("Загрузка изображения с типом" +
                        ImageID.ToString() + "запрещенна в редакторе параметров");
            }
        }

        /// <summary>
        /// Both settings apply to all seven context menus, including the three "create" submenus.
        /// </summary>
        public void SetupMenu(bool ShowImages, bool ShowHotkeys)
        {
            // ShowImageMargin shows or hides the image column of each strip. With false, images
            // loaded by LoadImage stay on the items but are not drawn.
            cmnuSignalMenu.ShowImageMargin = ShowImages;
            cmnuSpectrumMenu.ShowImageMargin = ShowImages;
            cmnuEnvelopeSpectrumMenu.ShowImageMargin = ShowImages;
            cmnuParameterMenu.ShowImageMargin = ShowImages;
            cmnuSignalSubMenuCreate.ShowImageMargin = ShowImages;
            cmnuSpectrumSubMenuCreate.ShowImageMargin = ShowImages;
            cmnuEnvelopeSpectrumSubMenuCreate.ShowImageMargin = ShowImages;

            // A strip's Items holds only its top-level entries, so the three create submenus are
            // passed separately.
            CtrlHelper.ShowShortcutKeys(cmnuSignalMenu.Items, ShowHotkeys);
            CtrlHelper.ShowShortcutKeys(cmnuSpectrumMenu.Items, ShowHotkeys);
            CtrlHelper.ShowShortcutKeys(cmnuEnvelopeSpectrumMenu.Items, ShowHotkeys);
            CtrlHelper.ShowShortcutKeys(cmnuParameterMenu.Items, ShowHotkeys);
            CtrlHelper.ShowShortcutKeys(cmnuSignalSubMenuCreate.Items, ShowHotkeys);
            CtrlHelper.ShowShortcutKeys(cmnuSpectrumSubMenuCreate.Items, ShowHotkeys);
            CtrlHelper.ShowShortcutKeys(cmnuEnvelopeSpectrumSubMenuCreate.Items, ShowHotkeys);
        }
        #endregion

        #region IPEConfig methods

        /// <summary>
        /// Загружает и устанавливает настройки редактора
        /// </summary>
        /// <param name="ConfigXML">XML-строка с данными для инициализации редактора</param>
        public void SetConfig(string ConfigXML)
        {
            // The helper parses ConfigXML once, and every lookup below reads from that parsed
            // document.
            XMLConfigHelper config = new XMLConfigHelper();
            config.SetConfig(ConfigXML);

            // Out targets for GetNodeValue. They are used only when the lookup reports success.
            int iLength;
            string strData;

            #region Обрабатываем размеры
            // The tree width is restored only when a "Main" value exists under "Splitters".
            // Otherwise the designer width stays.
            XmlNode splitNode = config.GetNodeByName(config.DocumentElement.ChildNodes, "Splitters", 0);
            if(config.GetNodeValue(splitNode, "Main", out iLength))
                treView.Width = iLength;
            #endregion

            #region Устанавливаем выделенный элемент
            // Index 0 asks for the first "TreeView" element under the root.
            XmlNode selNode = config.GetNodeByName(config.DocumentElement.ChildNodes, "TreeView", 0);
            // The saved selection is a group node's type name or a parameter Guid. It only takes
            // effect if the matching node is already in the tree, so SetData should run before
            // SetConfig.
            if(config.GetNodeValue(selNode, "Selected", out strData))
                SetTreeViewSelectedData(strData);
            #endregion

            #region Развернутые свойства
            //собираем
            config.GetExpandedProperties(m_ExpandedPropertiesList);
            //устанавливаем в гридвью
            PropHelper.SetExpandedProperties(propertyGrid, m_ExpandedPropertiesList);
            #endregion
        }
        /// <summary>
        /// Получает текущие настройки редактора
        /// </summary>
        /// <returns>XML-документ с текущими настройками редактора</returns>
        public string GetConfig()
        {
            // A fresh document is built on every call, and nothing from SetConfig is reused.
            XMLConfigHelper config = new XMLConfigHelper();
            config.CreateConfig();

            #region Сохраняем размеры
            XmlNode splitNode = config.AppendNode(config.DocumentElement, "Splitters");
            // The tree's current width is stored, which is the value SetConfig later puts back
            // into treView.Width.
            config.SetNodeValue(splitNode, "Main", treView.Width);
            #endregion

            #region Сохраняем выделенный элемент
            XmlNode selNode = config.AppendNode(config.DocumentElement, "TreeView");
            // GetTreeViewSelectedData gives null when nothing is selected or the selection is not
            // an editor node, and that null is what gets passed on.
            config.SetNodeValue(selNode, "Selected", GetTreeViewSelectedData());
            #endregion

            #region Развернутые свойства
            //собираем
            PropHelper.GetExpandedProperties(propertyGrid, m_ExpandedPropertiesList);
            //записываем в конфигурацию
            config.SetExpandedProperties(m_ExpandedPropertiesList);
            #endregion

            return config.GetConfig();
        }
        #endregion

        #region IPERefTables methods
        /// <summary>
        /// Передает список единиц измерений
        /// </summary>
        public void LoadUnits(PERefTItem[] Items)
        {
            // The array is kept by reference. Captions and property info read it when they are
            // built, so units loaded before SetData already show in the first captions.
            m_ComData.UnitsDictionary = Items;
        }
        /// <summary>
        /// Передает список направлений вращения
        /// </summary>
        public void LoadDirections(PERefTItem[] Items)
        {
            // Used only when property info for the grid is filled, together with the other tables.
            m_ComData.DirectionsDictionary = Items;
        }
        /// <summary>
        /// Передает список типов усреднений
        /// </summary>
        public void LoadAverageTypes(PERefTItem[] Items)
        {
            m_ComData.AverageTypesDictionary = Items;
        }
        /// <summary>
        /// Передает список типов синхронизации
        /// </summary>
        public void LoadSyncTypes(PERefTItem[] Items)
        {
            m_ComData.SynchTypesDictionary = Items;
        }
        /// <summary>
        /// Передает список типов окон
        /// </summary>
        public void LoadWindowTypes(PERefTItem[] Items)
        {
            // Window types feed spectrum captions and spectrum property info. FillPropertiesInfoDO
            // does not pass them on.
            m_ComData.WindowTypesDictionary = Items;
        }
        #endregion

        #region IPEParametersBoundsAndDefaults methods
        /// <summary>
        /// Передает компоненту границы и значения по умолчанию для параметров
        /// </summary>
        public void SetBD(PEParamBoundsAndDefaultsDO BoundsAndDefaults) {
            // The bounds and defaults are required. Every "create" command stays disabled while
            // this is null, and CheckMaxParametersCount refuses to add parameters.
            if(BoundsAndDefaults == null)
                throw new ArgumentException("BoundsAndDefaults");
            // Kept by reference. Default lookups, the create commands' state, the group nodes that
            // SetData adds and the parameter limit all read this object, so SetBD has to come
            // before SetData for any group node to appear.
            m_ComData.BoundsAndDefaults = BoundsAndDefaults;
        }
        #endregion

        #region IPEDataParameters methods

        /// <summary>
        /// Обновляет отображаемые в редакторе данные
        /// </summary>
        /// <param name="data">данные</param>
        public void SetData(PEParametersDO parametersDO)
        {
            // BeginUpdate stops redraws while nodes are cleared, added and sorted. Both ways out
            // of this method pair it with one EndUpdate.
            this.treView.BeginUpdate();
            try
            {
                //очищаем компонент
                treView.Nodes.Clear();
                // Undo records made against the previous data refer to nodes that are about to be
                // rebuilt, so the history starts empty.
                m_ComData.UndoRedo.Clear();
                // Dropping the grid's object keeps the grid from editing data that belongs to the
                // previous set.
                propertyGrid.SelectedObject = null;
                m_ExpandedPropertiesList.Clear();

                //проверяем параметры в буфере обмена
                // Mono answers null for an empty clipboard.
                DataObject dataObj = (DataObject)Clipboard.GetDataObject();
                if(dataObj != null && dataObj.GetDataPresent(typeof(ClipboardData)))
                {
                    // Clipboard.Clear empties the whole system clipboard, not just this editor's
                    // format. A parameter copied from the previous data set therefore cannot be
                    // pasted into the new one.
                    Clipboard.Clear();
                }

                #region Подготавливаем узлы orders и spectrum
                // A group node is added to the tree only when the bounds allow editing that
                // signal. Its child nodes and data are reset either way, because the node objects
                // are reused across SetData calls.
                if((m_ComData.BoundsAndDefaults != null) && m_ComData.BoundsAndDefaults.CanEditWaveParams)
                    treView.Nodes.Add(m_ComData.WaveTreeNode);

                // Cleared even when the group node is not added, because the same node object may
                // have been in the tree on an earlier call.
                m_ComData.WaveTreeNode.Nodes.Clear();
                // Going through the WaveDO setter also sets the spectrum node's field to null, and
                // both nodes redraw.
                m_ComData.WaveTreeNode.WaveDO = null;

                if((m_ComData.BoundsAndDefaults != null) && m_ComData.BoundsAndDefaults.CanEditWaveParams)
                    treView.Nodes.Add(m_ComData.SpectrumTreeNode);

                m_ComData.SpectrumTreeNode.Nodes.Clear();
                #endregion

                #region Подготавливаем узлы envelope и envelopeSpectrum
                if((m_ComData.BoundsAndDefaults != null) && m_ComData.BoundsAndDefaults.CanEditEnvelopeParams)
                    treView.Nodes.Add(m_ComData.EnvelopeTreeNode);

                m_ComData.EnvelopeTreeNode.Nodes.Clear();
                // The envelope setter likewise clears the envelope spectrum node's field.
                m_ComData.EnvelopeTreeNode.EnvelopeDO = null;

                if((m_ComData.BoundsAndDefaults != null) && m_ComData.BoundsAndDefaults.CanEditEnvelopeParams)
                    treView.Nodes.Add(m_ComData.EnvelopeSpectrumTreeNode);

                m_ComData.EnvelopeSpectrumTreeNode.Nodes.Clear();
                #endregion

                #region Заполняем дереву данными orders, spectrum, envelope и envelope spectrum
                // A null parametersDO, or a null signal list, leaves all four groups empty.
                if(parametersDO != null && parametersDO.SignalParameters != null)
                {
                    foreach(PESignalParametersDO signal in parametersDO.SignalParameters)
                    {
                        // Null entries and signal types other than Cpb and Env are skipped.
                        if(signal == null) continue;

                        // The branch is chosen by SignalType alone. The object is then cast with
                        // as to the matching class before Cloner.Clone receives it.
                        switch(signal.SignalType)
                        {
                            case Zenledor.DomainObjects.SignalTypes.Cpb:
                                // At most one Cpb signal is accepted. A second one throws, and the
                                // catch below turns that into a PEException.
                                if(m_ComData.WaveTreeNode.WaveDO != null)
                                    throw new ArgumentException("parametersDO.SignalParameters");
                                // The signal is cloned, so editing never touches the caller's
                                // object. GetData hands back the edited clone.
                                m_ComData.WaveTreeNode.WaveDO = Cloner.Clone<PEWaveParametersDO>(signal as PEWaveParametersDO);
                                break;
                            case Zenledor.DomainObjects.SignalTypes.Env:
                                if(m_ComData.EnvelopeTreeNode.EnvelopeDO != null)
                                    throw new ArgumentException("parametersDO.SignalParameters");
                                m_ComData.EnvelopeTreeNode.EnvelopeDO = Cloner.Clone<PEEnvelopeParametersDO>(signal as PEEnvelopeParametersDO);
                                break;
                            default:
                                // This continue only moves on to the next signal. The two cases
                                // above end with break instead.
                                continue;
                        }
                    }

                    // Child nodes are built from the clone's collections first, and then those
                    // collections are cleared on the clone. From then on the tree nodes are the
                    // only holders of the parameters, and GetData rebuilds the collections from
                    // them.
                    if(m_ComData.WaveTreeNode.WaveDO != null)
                    {
                        // Nodes are built while the clone still holds its lists, and the three
                        // collections are cleared right after.
                        AddWavesTreeNode();
                        m_ComData.WaveTreeNode.WaveDO.Bands = null;
                        m_ComData.WaveTreeNode.WaveDO.CalcParameters = null;
                        m_ComData.WaveTreeNode.WaveDO.Formulas = null;
                    }
                    if(m_ComData.EnvelopeTreeNode.EnvelopeDO != null)
                    {
                        AddEnvelopesTreeNode();
                        m_ComData.EnvelopeTreeNode.EnvelopeDO.Bands = null;
                        m_ComData.EnvelopeTreeNode.EnvelopeDO.CalcParameters = null;
                        m_ComData.EnvelopeTreeNode.EnvelopeDO.Formulas = null;
                    }
                }
                #endregion

                #region Перерисовываем
                // AfterSetExternalDataObject runs once all nodes exist. A remainder band derives
                // its excluded-band list from its siblings at this point, so all siblings must
                // already be in place.
                m_ComData.WaveTreeNode.AfterSetExternalDataObject();
                m_ComData.SpectrumTreeNode.AfterSetExternalDataObject();

                m_ComData.EnvelopeTreeNode.AfterSetExternalDataObject();
                m_ComData.EnvelopeSpectrumTreeNode.AfterSetExternalDataObject();

                // ExpandAll opens every group, so all parameters are visible after loading.
                treView.ExpandAll();
                #endregion

                #region Сортируем
                // Assigning a sorter sorts the tree once: parameters by OrderNumer, group nodes by
                // group order. Clearing it again means later inserts keep their position instead
                // of being re-sorted.
                treView.TreeViewNodeSorter = new TreeNodesSorter();
                treView.TreeViewNodeSorter = null;
                treView.Sorted = false;
                #endregion

                #region Устанавливаем выделение по умолчанию
                // Selecting the first top-level node raises AfterSelect and fills the grid. When
                // no group is permitted, the tree stays empty and nothing is selected.
                if(treView.Nodes.Count > 0)
                    treView.SelectedNode = treView.Nodes[0];
                #endregion
            }
            catch(Exception ex)
            {
                // EndUpdate is called here as well, because the rethrow skips the call after the
                // try block. Without it the tree would stay frozen.
                treView.EndUpdate();
                // Only the message is passed on, and the original exception is not attached to the
                // PEException.
                throw new PEException(ex.Message);
            }
            // On the normal path, this is the one EndUpdate that matches the BeginUpdate at the
            // top.
            treView.EndUpdate();
        }
        /// <summary>
        /// Запрашивает отредактированные в компоненте данные
        /// </summary>
        /// <returns>отредактированные данные</returns>
        public PEParametersDO GetData()
        {
            // Order numbers run on across all four groups in tree order, starting at 1. For
            // example, two wave parameters and three spectrum bands get 1 and 2, then 3, 4 and 5.
            // This must run before ExternalDataObject is read below, because a remainder band
            // records its siblings' order numbers there.
            int paramOrderNumber = 1;
            SetParametersOrderNumber(m_ComData.WaveTreeNode, ref paramOrderNumber);
            SetParametersOrderNumber(m_ComData.SpectrumTreeNode, ref paramOrderNumber);
            SetParametersOrderNumber(m_ComData.EnvelopeTreeNode, ref paramOrderNumber);
            SetParametersOrderNumber(m_ComData.EnvelopeSpectrumTreeNode, ref paramOrderNumber);

            // A new result object is built on every call.
            PEParametersDO parametersDO = new PEParametersDO();
            List<PESignalParametersDO> signals = new List<PESignalParametersDO>();

            #region Интерпритация orders и spectrum
            // The wave signal is returned only when SetData found a Cpb signal. A null WaveDO
            // leaves it out of the result.
            if(m_ComData.WaveTreeNode.WaveDO != null)
            {
                List<PEBandDO> bands = new List<PEBandDO>();
                List<PECalcParameterDO> calcParameters = new List<PECalcParameterDO>();
                List<PEMonitoringFormulaDO> formulas = new List<PEMonitoringFormulaDO>();

                // The wave and spectrum children go into the same lists, since both groups belong
                // to one wave signal.
                foreach(PointParameterTreeNode o in m_ComData.WaveTreeNode.Nodes)
                    AddParameterToList(o, bands, calcParameters, formulas);
                foreach(PointParameterTreeNode o in m_ComData.SpectrumTreeNode.Nodes)
                    AddParameterToList(o, bands, calcParameters, formulas);

                // The wave and spectrum group nodes share one PEWaveParametersDO, which the
                // spectrum node holds. The collections are set on the object the editor owns, so
                // the same instance is returned on each call.
                PEWaveParametersDO waveDO = m_ComData.WaveTreeNode.ExternalDataObject as PEWaveParametersDO;
                waveDO.Bands = bands;
                waveDO.CalcParameters = calcParameters;
                waveDO.Formulas = formulas;

                signals.Add(waveDO);
            }
            #endregion

            #region Интерпритация envelope и envelope spectrum
            // The envelope signal follows the same pattern, and a null EnvelopeDO leaves it out.
            if(m_ComData.EnvelopeTreeNode.EnvelopeDO != null)
            {
                List<PEBandDO> bands = new List<PEBandDO>();
                List<PECalcParameterDO> calcParameters = new List<PECalcParameterDO>();
                List<PEMonitoringFormulaDO> formulas = new List<PEMonitoringFormulaDO>();

                foreach(PointParameterTreeNode o in m_ComData.EnvelopeTreeNode.Nodes)
                    AddParameterToList(o, bands, calcParameters, formulas);
                foreach(PointParameterTreeNode o in m_ComData.EnvelopeSpectrumTreeNode.Nodes)
                    AddParameterToList(o, bands, calcParameters, formulas);

                // The envelope and envelope spectrum nodes share one PEEnvelopeParametersDO in the
                // same way.
                PEEnvelopeParametersDO envelopeDO = m_ComData.EnvelopeTreeNode.ExternalDataObject as PEEnvelopeParametersDO;
                envelopeDO.Bands = bands;
                envelopeDO.CalcParameters = calcParameters;
                envelopeDO.Formulas = formulas;

                signals.Add(envelopeDO);
            }
            #endregion

            // An empty list is returned when neither signal was loaded.
            parametersDO.SignalParameters = signals;
            return parametersDO;
        }
        #endregion

        #region IPEEvents

        /// <summary>
        /// Kept in CommonData rather than in a field here, so nodes reach the same delegate through
        /// the shared object.
        /// </summary>
        public PEExceptionHandler UnhandledExceptionEvent
        {
            get { return m_ComData.UnhandledExceptionEvent; }
            set { m_ComData.UnhandledExceptionEvent = value; }
        }

        /// <summary>
        /// Raised by this class after a delete, a move, a paste, a create, an undo, a redo and each
        /// grid change. The sender is this editor and the EventArgs are empty.
        /// </summary>
        public PEDataChangedHandler DataChangedEvent
        {
            get { return m_ComData.DataChangedEvent; }
            set { m_ComData.DataChangedEvent = value; }
        }
    
        /// <summary>
        /// FormulaTreeNode copies this delegate into the formula's property object each time it
        /// shows properties. A new value therefore reaches only formulas shown after the
        /// assignment.
        /// </summary>
        public PEEditFormulaEventHandler EditFormulaEvent
        {
            get { return m_ComData.EditFormulaEvent; }
            set { m_ComData.EditFormulaEvent = value; }
        }
    	
	    #endregion

        #region Обработчики команд
        #region Создание параметра из шаблона
        /// <summary>
        /// A signal parameter type is offered as enabled only for a node in the wave or envelope
        /// group. If a parameter of that type already exists, it is enabled only when an in-band
        /// default exists for it. Otherwise it is always enabled.
        /// </summary>
        private bool CreateSignalParameterEnabledUpdateHandler(ValueTypes valueType)
        {
            // Starts as false, so missing bounds or a selection outside the wave and envelope
            // groups disables the item. For example, when a Peak parameter already exists under
            // the wave node, the item is enabled only if a first Peak in-band default exists.
            bool enabled = false;
            if(m_ComData.BoundsAndDefaults != null)
            {
                if(ExtTreeNode.CheckNodeEqOrChild(treView.SelectedNode, m_ComData.WaveTreeNode))
                {
                    bool valueIsPresent = SignalParameterTreeNode.ParameterBySignalIsPresent(
                        m_ComData.WaveTreeNode, valueType);
                    // For formulas the presence check finds nothing. It counts only
                    // SignalCalcParameterTreeNode children, and CreateParameterNode builds
                    // FormulaTreeNode for that type, so formulas take the else branch.
                    if(valueIsPresent)
                    {
                        enabled = SignalParameterTreeNode.GetDefaultProperties(m_ComData,
                            TreeNodesGroup.ByWave, valueType, valueIsPresent) != null;
                    }
                    else
                    {
                        enabled = true;
                    }
                }
                if(ExtTreeNode.CheckNodeEqOrChild(treView.SelectedNode, m_ComData.EnvelopeTreeNode))
                {
                    bool valueIsPresent = SignalParameterTreeNode.ParameterBySignalIsPresent(
                        m_ComData.EnvelopeTreeNode, valueType);
                    if(valueIsPresent)
                    {
                        enabled = SignalParameterTreeNode.GetDefaultProperties(m_ComData,
                            TreeNodesGroup.ByEnvelope, valueType, valueIsPresent) != null;
                    }
                    else
                    {
                        enabled = true;
                    }
                }
            }
            return enabled;
        }
        /// <summary>
        /// The item is visible when either a plain default or an in-band default exists for the
        /// type in the selected group.
        /// </summary>
        private bool CreateSignalParameterVisibleUpdateHandler(ValueTypes valueType)
        {
            // Visible needs a default of either kind for the group. If the bounds define no
            // Skewness default at all, plain or in-band, the Skewness item is hidden while the
            // others may still show.
            bool visible = false;
            if(m_ComData.BoundsAndDefaults != null)
            {
                if(ExtTreeNode.CheckNodeEqOrChild(treView.SelectedNode, m_ComData.WaveTreeNode))
                {
                    visible = (SignalParameterTreeNode.GetDefaultProperties(m_ComData,
                        TreeNodesGroup.ByWave, valueType, false) != null ||
                        SignalParameterTreeNode.GetDefaultProperties(m_ComData,
                        TreeNodesGroup.ByWave, valueType, true) != null);
                }
                if(ExtTreeNode.CheckNodeEqOrChild(treView.SelectedNode, m_ComData.EnvelopeTreeNode))
                {
                    visible = (SignalParameterTreeNode.GetDefaultProperties(m_ComData,
                        TreeNodesGroup.ByEnvelope, valueType, false) != null ||
                        SignalParameterTreeNode.GetDefaultProperties(m_ComData,
                        TreeNodesGroup.ByEnvelope, valueType, true) != null);
                }
            }
            return visible;
        }
        /// <summary>
        /// The kind of default object decides what is created: a calculated parameter, a formula,
        /// or a band. No node is created when no default exists.
        /// </summary>
        private void CreateSignalParameterExecuteHandler(ValueTypes valueType)
        {
            // A band default ends up as a SignalCalcParameterTreeNode under the wave node, because
            // CreateParameterNode sends every type other than Formula and EnvelopeSpectrum there.
            // If no parameter of this type exists yet and no plain default is defined, the first
            // in-band default is used instead.
            if(ExtTreeNode.CheckNodeEqOrChild(treView.SelectedNode, m_ComData.WaveTreeNode))
            {
                // When a parameter of this type already exists, the in-band default is used, so a
                // second entry of the same type comes in as a band.
                bool valueIsPresent = SignalParameterTreeNode.ParameterBySignalIsPresent(
                    m_ComData.WaveTreeNode, valueType);
                PEParameterDO defaultDO = SignalParameterTreeNode.GetDefaultProperties(m_ComData,
                    TreeNodesGroup.ByWave, valueType, valueIsPresent);
                if(defaultDO == null && !valueIsPresent)
                    defaultDO = SignalParameterTreeNode.GetDefaultProperties(m_ComData,
                        TreeNodesGroup.ByWave, valueType, true);
                // The branch follows the runtime class of the default, not valueType, so a null
                // default or any other class creates nothing.
                if(defaultDO is PECalcParameterDO)
                {
                    AddUserCalcParameterToTreeView(TreeNodesGroup.ByWave, defaultDO as PECalcParameterDO, valueType);
                }
                else if(defaultDO is PEMonitoringFormulaDO)
                {
                    AddUserFormulaToTreeView(TreeNodesGroup.ByWave, defaultDO as PEMonitoringFormulaDO, valueType);
                }
                else if(defaultDO is PEBandDO)
                {
                    AddUserBandToTreeView(TreeNodesGroup.ByWave, defaultDO as PEBandDO, valueType);
                }
            }
            if(ExtTreeNode.CheckNodeEqOrChild(treView.SelectedNode, m_ComData.EnvelopeTreeNode))
            {
                bool valueIsPresent = SignalParameterTreeNode.ParameterBySignalIsPresent(
                    m_ComData.EnvelopeTreeNode, valueType);
                PEParameterDO defaultDO = SignalParameterTreeNode.GetDefaultProperties(m_ComData,
                    TreeNodesGroup.ByEnvelope, valueType, valueIsPresent);
                // In the envelope group, a missing plain default falls back to the in-band
                // default. The wave branch above does the same.
                if(defaultDO == null && !valueIsPresent)
                    defaultDO = SignalParameterTreeNode.GetDefaultProperties(m_ComData,
                        TreeNodesGroup.ByEnvelope, valueType, true);

                if(defaultDO is PECalcParameterDO)
                {
                    AddUserCalcParameterToTreeView(TreeNodesGroup.ByEnvelope, defaultDO as PECalcParameterDO, valueType);
                }
                else if(defaultDO is PEMonitoringFormulaDO)
                {
                    AddUserFormulaToTreeView(TreeNodesGroup.ByEnvelope, defaultDO as PEMonitoringFormulaDO, valueType);
                }
                else if(defaultDO is PEBandDO)
                {
                    AddUserBandToTreeView(TreeNodesGroup.ByEnvelope, defaultDO as PEBandDO, valueType);
                }
            }
        }
        /// <summary>
        /// Each create command below passes a fixed ValueTypes to the shared handlers. Enabled and
        /// Visible are worked out separately, so an item can be shown but disabled. For example,
        /// when a Crest parameter exists and no in-band Crest default is defined, the plain default
        /// keeps the item visible but it is disabled.
        /// </summary>
        private void CreateAverageUpdateHandler(Command cmd)
        {
            cmd.Enabled = CreateSignalParameterEnabledUpdateHandler(ValueTypes.Average);
            cmd.Visible = CreateSignalParameterVisibleUpdateHandler(ValueTypes.Average);
        }
        private void CreateAverageExecuteHandler(Command cmd)
        {
            CreateSignalParameterExecuteHandler(ValueTypes.Average);
        }

        private void CreatePeakUpdateHandler(Command cmd)
        {
            cmd.Enabled = CreateSignalParameterEnabledUpdateHandler(ValueTypes.Peak);
            cmd.Visible = CreateSignalParameterVisibleUpdateHandler(ValueTypes.Peak);
        }
        private void CreatePeakExecuteHandler(Command cmd)
        {
            CreateSignalParameterExecuteHandler(ValueTypes.Peak);
        }

        private void CreatePeakPeakUpdateHandler(Command cmd)
        {
            cmd.Enabled = CreateSignalParameterEnabledUpdateHandler(ValueTypes.PeakPeak);
            cmd.Visible = CreateSignalParameterVisibleUpdateHandler(ValueTypes.PeakPeak);
        }
        private void CreatePeakPeakExecuteHandler(Command cmd)
        {
            CreateSignalParameterExecuteHandler(ValueTypes.PeakPeak);
        }

        private void CreateCrestUpdateHandler(Command cmd)
        {
            cmd.Enabled = CreateSignalParameterEnabledUpdateHandler(ValueTypes.Crest);
            cmd.Visible = CreateSignalParameterVisibleUpdateHandler(ValueTypes.Crest);
        }
        private void CreateCrestExecuteHandler(Command cmd)
        {
            CreateSignalParameterExecuteHandler(ValueTypes.Crest);
        }

        private void CreateSkewnessUpdateHandler(Command cmd)
        {
            cmd.Enabled = CreateSignalParameterEnabledUpdateHandler(ValueTypes.Skewness);
            cmd.Visible = CreateSignalParameterVisibleUpdateHandler(ValueTypes.Skewness);
        }
        private void CreateSkewnessExecuteHandler(Command cmd)
        {
            CreateSignalParameterExecuteHandler(ValueTypes.Skewness);
        }

        private void CreateKurtosisUpdateHandler(Command cmd)
        {
            cmd.Enabled = CreateSignalParameterEnabledUpdateHandler(ValueTypes.Kurtosis);
            cmd.Visible = CreateSignalParameterVisibleUpdateHandler(ValueTypes.Kurtosis);
        }
        private void CreateKurtosisExecuteHandler(Command cmd)
        {
            CreateSignalParameterExecuteHandler(ValueTypes.Kurtosis);
        }

        private void CreateEqPeakUpdateHandler(Command cmd)
        {
            cmd.Enabled = CreateSignalParameterEnabledUpdateHandler(ValueTypes.EquipmentPeak);
            cmd.Visible = CreateSignalParameterVisibleUpdateHandler(ValueTypes.EquipmentPeak);
        }
        private void CreateEqPeakExecuteHandler(Command cmd)
        {
            CreateSignalParameterExecuteHandler(ValueTypes.EquipmentPeak);
        }

        private void CreateEqPeakPeakUpdateHandler(Command cmd)
        {
            cmd.Enabled = CreateSignalParameterEnabledUpdateHandler(ValueTypes.EquipmentPeakPeak);
            cmd.Visible = CreateSignalParameterVisibleUpdateHandler(ValueTypes.EquipmentPeakPeak);
        }
        private void CreateEqPeakPeakExecuteHandler(Command cmd)
        {
            CreateSignalParameterExecuteHandler(ValueTypes.EquipmentPeakPeak);
        }

        private void CreateWaveRmsUpdateHandler(Command cmd)
        {
            cmd.Enabled = CreateSignalParameterEnabledUpdateHandler(ValueTypes.WaveRms);
            cmd.Visible = CreateSignalParameterVisibleUpdateHandler(ValueTypes.WaveRms);
        }
        private void CreateWaveRmsExecuteHandler(Command cmd)
        {
            CreateSignalParameterExecuteHandler(ValueTypes.WaveRms);
        }

        /// <summary>
        /// Formula uses the same handlers, and GetDefaultProperties returns
        /// FormulaDefaultProperties for it whatever inBand is.
        /// </summary>
        private void CreateFormulaUpdateHandler(Command cmd)
        {
            cmd.Enabled = CreateSignalParameterEnabledUpdateHandler(ValueTypes.Formula);
            cmd.Visible = CreateSignalParameterVisibleUpdateHandler(ValueTypes.Formula);
        }
        private void CreateFormulaExecuteHandler(Command cmd)
        {
            CreateSignalParameterExecuteHandler(ValueTypes.Formula);
        }
        #endregion
        #region Создание полосы из шаблона
        /// <summary>
        /// Only the visible state is derived from this. Band items stay enabled and are shown only
        /// under the matching spectrum group when a default for the band type exists.
        /// </summary>
        private bool CreateSpectrumParameterUpdateHandler(TreeNodesGroup group, BandTypes bandType)
        {
            // Named enabled, but its callers store the result in Visible. The group argument fixes
            // which group node is checked. For example, the Absolute band asks for BySpectrum, so
            // with a node under the envelope spectrum selected the result is false and the item
            // hides.
            bool enabled = false;
            if(m_ComData.BoundsAndDefaults != null)
            {
                if((group == TreeNodesGroup.BySpectrum) && ExtTreeNode.CheckNodeEqOrChild(
                    treView.SelectedNode, m_ComData.SpectrumTreeNode))
                {
                    enabled = SpectrumParameterTreeNode.GetDefaultPropertiesDO(
                        m_ComData, TreeNodesGroup.BySpectrum, bandType) != null;
                }
                if((group == TreeNodesGroup.ByEnvelopeSpectrum) && ExtTreeNode.CheckNodeEqOrChild(
                    treView.SelectedNode, m_ComData.EnvelopeSpectrumTreeNode))
                {
                    enabled = SpectrumParameterTreeNode.GetDefaultPropertiesDO(
                        m_ComData, TreeNodesGroup.ByEnvelopeSpectrum, bandType) != null;
                }
            }
            return enabled;
        }
        /// <summary>
        /// Both branches pass defaultDO on without a null test. AddUserBandToTreeView checks the
        /// parameter limit before it looks at the default, so at the limit the warning appears even
        /// when no default exists.
        /// </summary>
        private void CreateSpectrumParameterExecuteHandler(BandTypes bandType, ValueTypes valueType)
        {
            if(ExtTreeNode.CheckNodeEqOrChild(treView.SelectedNode, m_ComData.SpectrumTreeNode))
            {
                PEBandDO defaultDO = SpectrumParameterTreeNode.GetDefaultPropertiesDO(
                        m_ComData, TreeNodesGroup.BySpectrum, bandType);
                AddUserBandToTreeView(TreeNodesGroup.BySpectrum, defaultDO, valueType);
            }
            if(ExtTreeNode.CheckNodeEqOrChild(treView.SelectedNode, m_ComData.EnvelopeSpectrumTreeNode))
            {
                PEBandDO defaultDO = SpectrumParameterTreeNode.GetDefaultPropertiesDO(
                        m_ComData, TreeNodesGroup.ByEnvelopeSpectrum, bandType);
                AddUserBandToTreeView(TreeNodesGroup.ByEnvelopeSpectrum, defaultDO, valueType);
            }
        }

        /// <summary>
        /// The absolute, relative and remainder band items look only at the spectrum group to
        /// decide whether they are visible.
        /// </summary>
        private void CreateAbsBandUpdateHandler(Command cmd)
        {
            cmd.Visible = CreateSpectrumParameterUpdateHandler(TreeNodesGroup.BySpectrum, BandTypes.Absolute);
        }
        private void CreateAbsBandExecuteHandler(Command cmd)
        {
            // Spectrum bands are created with ValueTypes.EnvelopeSpectrum because
            // CreateParameterNode maps that value type to SpectrumBandTreeNode under the spectrum
            // group.
            CreateSpectrumParameterExecuteHandler(BandTypes.Absolute, ValueTypes.EnvelopeSpectrum);
        }

        private void CreateRelBandPercUpdateHandler(Command cmd)
        {
            cmd.Visible = CreateSpectrumParameterUpdateHandler(TreeNodesGroup.BySpectrum, BandTypes.RelativeOrderPercent);
        }
        private void CreateRelBandPercExecuteHandler(Command cmd)
        {
            CreateSpectrumParameterExecuteHandler(BandTypes.RelativeOrderPercent, ValueTypes.EnvelopeSpectrum);
        }

        private void CreateRelBandHzUpdateHandler(Command cmd)
        {
            cmd.Visible = CreateSpectrumParameterUpdateHandler(TreeNodesGroup.BySpectrum, BandTypes.RelativeHz);
        }
        private void CreateRelBandHzExecuteHandler(Command cmd)
        {
            CreateSpectrumParameterExecuteHandler(BandTypes.RelativeHz, ValueTypes.EnvelopeSpectrum);
        }

        private void CreateRemainBandUpdateHandler(Command cmd)
        {
            // Only one remainder band is allowed per spectrum. The item is disabled once one
            // exists.
            cmd.Enabled = GetRemainderBandsCount(m_ComData.SpectrumTreeNode) <= 0;
            cmd.Visible = CreateSpectrumParameterUpdateHandler(TreeNodesGroup.BySpectrum, BandTypes.Remainder);
        }
        private void CreateRemainBandExecuteHandler(Command cmd)
        {
            CreateSpectrumParameterExecuteHandler(BandTypes.Remainder, ValueTypes.EnvelopeSpectrum);
        }

        private void CreateModulationFactorPerUpdateHandler(Command cmd)
        {
            cmd.Visible = CreateSpectrumParameterUpdateHandler(TreeNodesGroup.ByEnvelopeSpectrum, BandTypes.RelativeOrderPercent);
        }
        private void CreateModulationFactorPerExecuteHandler(Command cmd)
        {
            // ModulationFactorPerc is the value type CreateParameterNode maps to
            // EnvelopeSpectrumBandTreeNode in the envelope groups.
            CreateSpectrumParameterExecuteHandler(BandTypes.RelativeOrderPercent, ValueTypes.ModulationFactorPerc);
        }

        private void CreateModulationFactorHzUpdateHandler(Command cmd)
        {
            cmd.Visible = CreateSpectrumParameterUpdateHandler(TreeNodesGroup.ByEnvelopeSpectrum, BandTypes.RelativeHz);
        }
        private void CreateModulationFactorHzExecuteHandler(Command cmd)
        {
            // This uses the same value type as the percent variant, so both land under the
            // envelope spectrum group. Only the band type differs.
            CreateSpectrumParameterExecuteHandler(BandTypes.RelativeHz, ValueTypes.ModulationFactorPerc);
        }

        #endregion
        #region Столбец управления
        private void DeleteUpdateHandler(Command cmd)
        {
            // Starts disabled, and a group node or an empty selection keeps it that way.
            bool enabled = false;
            // Group nodes are never ParameterTreeNode, so only parameters can be deleted.
            if(treView.SelectedNode != null && treView.SelectedNode is ParameterTreeNode)
            {
                enabled = true;
            }
            cmd.Enabled = enabled;
        }
        private void DeleteExecuteHandler(Command cmd)
        {
            // The cast is to ExtTreeNode, the type that carries CheckRemove. Delete is enabled
            // only for a ParameterTreeNode, so a run from the menu always has a parameter
            // selected.
            ExtTreeNode treeNode = treView.SelectedNode as ExtTreeNode;

            // A node can veto its own removal. A relative band still counted by the remainder band
            // shows a warning and returns false.
            if(!treeNode.CheckRemove())
                return;

            // The delete runs through the undo operation, so it can be undone. The operation is
            // recorded only after Execute has run.
            UndoRedoDeleteTreeNodeOp urop = new UndoRedoDeleteTreeNodeOp(treeNode);
            urop.Execute();
            m_ComData.UndoRedo.AddUndo(urop);

            if(DataChangedEvent != null)
                DataChangedEvent(this, new EventArgs());
        }

        private void MoveUpUpdateHandler(Command cmd)
        {
            bool enabled = false;
            // Only parameter nodes (Level > 0) with a sibling in that direction can move. Moves
            // stay within the same group.
            if(treView.SelectedNode != null && treView.SelectedNode.Level > 0)
            {
                // The as cast fails for nodes that are not editor nodes, which keeps the item
                // disabled.
                PointParameterTreeNode node = treView.SelectedNode as PointParameterTreeNode;
                if(node != null && treView.SelectedNode.PrevNode != null)
                    enabled = true;
            }
            cmd.Enabled = enabled;
        }
        private void MoveUpExecuteHandler(Command cmd)
        {
            // The target index is one above the current one. The enable check guarantees it is not
            // negative.
            UndoRedoMoveTreeNodeOp urop = new UndoRedoMoveTreeNodeOp(treView.SelectedNode,
                treView.SelectedNode.Index - 1);
            urop.Execute();
            m_ComData.UndoRedo.AddUndo(urop);

            if(DataChangedEvent != null)
                DataChangedEvent(this, new EventArgs());
        }

        private void MoveDownUpdateHandler(Command cmd)
        {
            bool enabled = false;
            if(treView.SelectedNode != null && treView.SelectedNode.Level > 0)
            {
                PointParameterTreeNode node = treView.SelectedNode as PointParameterTreeNode;
                if(node != null && treView.SelectedNode.NextNode != null)
                    enabled = true;
            }
            cmd.Enabled = enabled;
        }
        private void MoveDownExecuteHandler(Command cmd)
        {
            // Moves the node one place down, so a node at index 2 of four goes to index 3.
            // MoveDownUpdateHandler enables this only when NextNode exists, so the target index
            // stays inside the group.
            UndoRedoMoveTreeNodeOp urop = new UndoRedoMoveTreeNodeOp(treView.SelectedNode,
                treView.SelectedNode.Index + 1);
            urop.Execute();
            m_ComData.UndoRedo.AddUndo(urop);

            if(DataChangedEvent != null)
                DataChangedEvent(this, new EventArgs());
        }
        #endregion
        #region Копирование
        private void CopyUpdateHandler(Command cmd)
        {
            // Enabled for any parameter node, even one without properties. In that case
            // CopyExecuteHandler does nothing.
            bool enabled = (treView.SelectedNode as ParameterTreeNode != null);
            cmd.Enabled = enabled;
        }
        private void CopyExecuteHandler(Command cmd)
        {
            // Copy is skipped for a parameter node without properties.
            ParameterTreeNode paramNode = treView.SelectedNode as ParameterTreeNode;
            if(paramNode != null && paramNode.ParamProps != null)
            {
                ClipboardData clipData = new ClipboardData();
                
                // The group, node type, properties type, value type and band type travel with the
                // data. Paste uses the group to refuse a different group and the value type to
                // build the node.
                clipData.NodesGroup = GetNodeGroup(paramNode);
                // NodeType and ParamPropsType travel with the data, but paste builds the node from
                // the group and ValueType.
                clipData.NodeType = paramNode.GetType();
                clipData.ParamPropsType = paramNode.ParamProps.GetType();
                clipData.ValueType = paramNode.ParamProps.ParameterValueType;
                if(paramNode.ParamProps is BandProperties)
                    clipData.BandType = (paramNode.ParamProps as BandProperties).BandType;
                clipData.DataObject = paramNode.ClipboardDataObject;

                DataObject dataObj = new DataObject();
                // SetData(Type, object) registers the data under the type's full name.
                // GetDataPresent and GetData use the same key on paste.
                dataObj.SetData(typeof(ClipboardData), clipData);
                // The second argument keeps the data on the clipboard after the application exits.
                Clipboard.SetDataObject(dataObj, true);
                // Paste stays disabled until something has been copied by this editor instance.
                // Clipboard data placed by another instance or process is therefore ignored.
                CopyOp = true;
            }
        }
        #endregion
        #region Вставка
        private void PasteUpdateHandler(Command cmd)
        {
            // Every path that does not reach a matching clipboard entry leaves the command
            // disabled.
            cmd.Enabled = false;
            if(treView.SelectedNode != null)
            {
                DataObject dataObj = null;
                try
                {
                    if (!CopyOp)
                    {
                        cmd.Enabled = false;
                        return;
                    }
                    //блок в try для перестраховки
                    try
                    {
                        // Clipboard access can fail, for example when another process holds the
                        // clipboard. A failure here only leaves Paste disabled.
                        dataObj = (DataObject)Clipboard.GetDataObject();
                    }
                    catch { }
                    if(dataObj != null && dataObj.GetDataPresent(typeof(ClipboardData)))
                    {
                        // The as cast gives null if the entry cannot be read back as
                        // ClipboardData, and Paste then stays disabled.
                        ClipboardData clipData = dataObj.GetData(typeof(ClipboardData)) as ClipboardData;
                        if(clipData != null)
                        {
                            cmd.Enabled = true;

                            // For example, a band copied under the spectrum group carries
                            // BySpectrum. With a node under the wave group selected, GetNodeGroup
                            // gives ByWave and Paste is disabled.
                            TreeNodesGroup group = GetNodeGroup(treView.SelectedNode);
                            // Paste is allowed only into the same group the parameter was copied
                            // from.
                            if(clipData.NodesGroup != group)
                                cmd.Enabled = false;
                        }
                    }
                }
                catch { }
            }
        }
        private void PasteExecuteHandler(Command cmd)
        {
            // The parameter limit is checked first, and a warning is shown when it is reached.
            if(!CheckMaxParametersCount())
                return;
            // The target group comes from the current selection. If the selection is in no group,
            // nothing is pasted.
            TreeNodesGroup group = GetNodeGroup(treView.SelectedNode);
            if(group == TreeNodesGroup.Undefined)
                return;

            // The clipboard is read again here rather than reusing what the update handler saw,
            // since its contents may have changed in between.
            DataObject dataObj = (DataObject)Clipboard.GetDataObject();
            if(dataObj.GetDataPresent(typeof(ClipboardData)))
            {
                ClipboardData clipData = dataObj.GetData(typeof(ClipboardData)) as ClipboardData;
                if(clipData != null)
                {
                    // The node is created and attached under its group before it receives data.
                    // The undo record below therefore covers an insertion that has already
                    // happened, and it is not executed again.
                    ParameterTreeNode paramNode = CreateParameterNode(group, clipData.ValueType);
                    if(paramNode != null)
                    {
                        // Setting ClipboardDataObject on parameter nodes also resets the
                        // identifiers of the pasted data, so the copy does not share identifiers
                        // with the original.
                        paramNode.ClipboardDataObject = clipData.DataObject;
                        if(paramNode.ParamProps != null)
                            paramNode.ParamProps.Name = CreateUniqueParameterName(
                                paramNode, paramNode.ParamProps.Name, "{0} ({1})");
                        // Update redraws the node, so its caption shows the pasted data and the
                        // new name.
                        paramNode.Update();
                        paramNode.Parent.Expand();
                        // Selecting the node raises BeforeSelect and AfterSelect, which fill the
                        // grid with the pasted parameter.
                        paramNode.TreeView.SelectedNode = paramNode;

                        UndoRedoCreateTreeNodeOp urop = new UndoRedoCreateTreeNodeOp(
                            paramNode.Parent, paramNode);
                        m_ComData.UndoRedo.AddUndo(urop);

                        if(DataChangedEvent != null)
                            DataChangedEvent(this, new EventArgs());
                    }
                }
            }
        }
        #endregion
        #region Отмена/повтор
        private void UndoUpdateHandler(Command cmd)
        {
            // The Undo items follow the shared list's state, and every edit path in this class
            // adds to that list.
            cmd.Enabled = m_ComData.UndoRedo.CanUndo;
        }
        private void UndoExecuteHandler(Command cmd)
        {
            m_ComData.UndoRedo.Undo();

            if(DataChangedEvent != null)
                DataChangedEvent(this, new EventArgs());
        }

        private void RedoUpdateHandler(Command cmd)
        {
            // Redo becomes possible only after an Undo. Whether a new edit clears the redo side is
            // up to UndoRedoOpList.
            cmd.Enabled = m_ComData.UndoRedo.CanRedo;
        }
        private void RedoExecuteHandler(Command cmd)
        {
            m_ComData.UndoRedo.Redo();

            if(DataChangedEvent != null)
                DataChangedEvent(this, new EventArgs());
        }
        #endregion
        #endregion

        #region Вспомогательные функции
        /// <summary>
        /// Renumbers direct children only, carrying the counter across calls through the ref
        /// argument. The setter is skipped when the number is already right.
        /// </summary>
        private void SetParametersOrderNumber(ExtTreeNode parentNode, ref int initValue)
        {
            // For example, a wave group with three parameters and a counter of 1 numbers them 1, 2
            // and 3 and leaves the counter at 4 for the next group. A child without properties
            // takes no number.
            foreach(ExtTreeNode node in parentNode.Nodes)
            {
                ParameterTreeNode paramNode = node as ParameterTreeNode;
                if(paramNode != null && paramNode.ParamProps != null)
                {
                    int noteOrderNumber = initValue++;
                    if(paramNode.ParamProps.OrderNumer != noteOrderNumber)
                        paramNode.ParamProps.OrderNumer = noteOrderNumber;
                }
            }
        }

        /// <summary>
        /// A data object matching none of the three types is left out silently.
        /// </summary>
        private void AddParameterToList(PointParameterTreeNode node,
            List<PEBandDO> bands, List<PECalcParameterDO> calcParameters,
            List<PEMonitoringFormulaDO> formulas)
        {
            // Reading ExternalDataObject has side effects: on each read, spectrum band nodes
            // rebuild their remainder lists and copy the spectrum unit onto the band.
            object obj = node.ExternalDataObject;

            PECalcParameterDO calcParameter = obj as PECalcParameterDO;
            if(calcParameter != null)
                calcParameters.Add(calcParameter);

            PEMonitoringFormulaDO monitoringFormula = obj as PEMonitoringFormulaDO;
            if(monitoringFormula != null)
                formulas.Add(monitoringFormula);

            PEBandDO bandDO = obj as PEBandDO;
            if(bandDO != null)
                bands.Add(bandDO);
        }

        /// <summary>
        /// Returns null when the properties are missing, so callers skip the item.
        /// </summary>
        private ParameterTreeNode CreateParameterNode(TreeNodesGroup group, ParameterProperties paramProps)
        {
            if(paramProps != null)
            {
                return CreateParameterNode(group, paramProps.ParameterValueType);
            }
            return null;
        }
        /// <summary>
        /// The node's parent comes from the value type, not from the group passed in. In the wave
        /// groups, EnvelopeSpectrum goes to the spectrum node and everything else to the wave node.
        /// In the envelope groups, ModulationFactorPerc goes to the envelope spectrum node. An
        /// Undefined group returns null.
        /// </summary>
        private ParameterTreeNode CreateParameterNode(TreeNodesGroup group, ValueTypes valueType)
        {
            // The new node is already attached to its parent when it is returned, and callers give
            // it data afterwards. For example, (ByEnvelope, ModulationFactorPerc) gives an
            // EnvelopeSpectrumBandTreeNode under the envelope spectrum node, while (BySpectrum,
            // Peak) gives a SignalCalcParameterTreeNode under the wave node.
            ParameterTreeNode res = null;

            switch(group)
            {
                case TreeNodesGroup.ByWave:
                case TreeNodesGroup.BySpectrum:
                    switch(valueType)
                    {
                        // Only this value type leads to the spectrum node. Every spectrum band of
                        // the wave signal, whether created or loaded, has to carry it.
                        case ValueTypes.EnvelopeSpectrum:
                            res = new SpectrumBandTreeNode(propertyGrid, m_ComData);
                            m_ComData.SpectrumTreeNode.Nodes.Add(res);
                            break;
                        case ValueTypes.Formula:
                            res = new FormulaTreeNode(propertyGrid, m_ComData);
                            m_ComData.WaveTreeNode.Nodes.Add(res);
                            break;
                        default:
                            res = new SignalCalcParameterTreeNode(propertyGrid, m_ComData);
                            m_ComData.WaveTreeNode.Nodes.Add(res);
                            break;
                    }
                    break;
                case TreeNodesGroup.ByEnvelope:
                case TreeNodesGroup.ByEnvelopeSpectrum:
                    switch(valueType)
                    {
                        case ValueTypes.Formula:
                            res = new FormulaTreeNode(propertyGrid, m_ComData);
                            m_ComData.EnvelopeTreeNode.Nodes.Add(res);
                            break;
                        case ValueTypes.ModulationFactorPerc:
                            res = new EnvelopeSpectrumBandTreeNode(propertyGrid, m_ComData);
                            m_ComData.EnvelopeSpectrumTreeNode.Nodes.Add(res);
                            break;
                        default:
                            res = new SignalCalcParameterTreeNode(propertyGrid, m_ComData);
                            m_ComData.EnvelopeTreeNode.Nodes.Add(res);
                            break;
                    }
                    break;
            }

            return res;
        }

        private void AddUserCalcParameterToTreeView(TreeNodesGroup group, PECalcParameterDO defaultDO, ValueTypes valueType)
        {
            // The limit is checked before anything is built. At the limit no node is added and no
            // undo record is made.
            if(!CheckMaxParametersCount())
                return;

            if(defaultDO != null && defaultDO.Properties != null)
            {
                // The default is cloned, so the shared default object in BoundsAndDefaults never
                // changes.
                PECalcParameterDO paramDO = Cloner.Clone<PECalcParameterDO>(defaultDO);
                // The value type comes from the command, not from the default object, so one
                // default can serve as the template for the type that was asked for.
                paramDO.Properties.ParameterValueType = valueType;
                // With a null source node, the name is made unique against every parameter in all
                // groups, using the default's name as the template. For example, "Average 1", then
                // "Average 2".
                paramDO.Properties.Name = CreateUniqueParameterName(null, defaultDO.Properties.Name, null);
                DataHelper.CorrectDefaultThresholdsValues(paramDO);

                // The node is added to the tree before its data is set and before the undo record
                // is made. The undo operation describes a finished insertion.
                ParameterTreeNode paramNode = CreateParameterNode(group, valueType);
        
                if(paramNode != null)
                {
                    paramNode.ExternalDataObject = paramDO;
                    // The parent is expanded and the node selected, which moves the grid to the
                    // new parameter through AfterSelect.
                    paramNode.Parent.Expand();
                    paramNode.TreeView.SelectedNode = paramNode;

                    UndoRedoCreateTreeNodeOp urop = new UndoRedoCreateTreeNodeOp(
                        paramNode.Parent, paramNode);
                    m_ComData.UndoRedo.AddUndo(urop);

                    if(DataChangedEvent != null)
                        DataChangedEvent(this, new EventArgs());
                }
            }
        }

        private void AddUserBandToTreeView(TreeNodesGroup group, PEBandDO defaultDO, ValueTypes valueType)
        {
            if(!CheckMaxParametersCount())
                return;

            if(defaultDO != null && defaultDO.Properties != null)
            {
                PEBandDO bandDO = Cloner.Clone<PEBandDO>(defaultDO);
                // The value type comes from the caller. For spectrum groups it is EnvelopeSpectrum
                // or ModulationFactorPerc, and for a band computed in a signal it is the signal
                // value type, such as Peak.
                bandDO.Properties.ParameterValueType = valueType;
                // The band type is copied from the default again after cloning, so it matches the
                // chosen template.
                bandDO.Properties.BandType = defaultDO.Properties.BandType;
                // The name is made unique across all groups, the same way as for calculated
                // parameters.
                bandDO.Properties.Name = CreateUniqueParameterName(null, defaultDO.Properties.Name, null);
                DataHelper.CorrectDefaultThresholdsValues(bandDO);
                // The band's phase thresholds are corrected separately from its own.
                DataHelper.CorrectDefaultThresholdsValues(bandDO.Phase);

                ParameterTreeNode paramNode = CreateParameterNode(group, valueType);

                if(paramNode != null)
                {
                    paramNode.ExternalDataObject = bandDO;
                    paramNode.Parent.Expand();
                    paramNode.TreeView.SelectedNode = paramNode;

                    UndoRedoCreateTreeNodeOp urop = new UndoRedoCreateTreeNodeOp(
                        paramNode.Parent, paramNode);
                    m_ComData.UndoRedo.AddUndo(urop);

                    if(DataChangedEvent != null)
                        DataChangedEvent(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Formulas go through the same steps as calculated parameters, with no phase correction.
        /// </summary>
        private void AddUserFormulaToTreeView(TreeNodesGroup group, PEMonitoringFormulaDO defaultDO, ValueTypes valueType)
        {
            if(!CheckMaxParametersCount())
                return;

            if(defaultDO != null && defaultDO.Properties != null)
            {
                PEMonitoringFormulaDO formulaDO = Cloner.Clone<PEMonitoringFormulaDO>(defaultDO);
                formulaDO.Properties.ParameterValueType = valueType;
                formulaDO.Properties.Name = CreateUniqueParameterName(null, defaultDO.Properties.Name, null);
                DataHelper.CorrectDefaultThresholdsValues(formulaDO);

                ParameterTreeNode paramNode = CreateParameterNode(group, valueType);

                if(paramNode != null)
                {
                    paramNode.ExternalDataObject = formulaDO;
                    paramNode.Parent.Expand();
                    paramNode.TreeView.SelectedNode = paramNode;

                    UndoRedoCreateTreeNodeOp urop = new UndoRedoCreateTreeNodeOp(
                        paramNode.Parent, paramNode);
                    m_ComData.UndoRedo.AddUndo(urop);

                    if(DataChangedEvent != null)
                        DataChangedEvent(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Counts the direct children of each group node that is actually in the tree. Group nodes
        /// left out by the edit permissions add nothing. Reaching MaxParametersCount shows a
        /// warning and blocks the add. Null bounds block it without a message.
        /// </summary>
        private bool CheckMaxParametersCount()
        {
            if(m_ComData.BoundsAndDefaults == null)
                return false;

            // Only group nodes attached to a TreeView are counted. For example, with a limit of
            // 10, a wave group with 4 children and a spectrum group with 6 give 10, and the add is
            // refused with a warning.
            int paramCount = 0;
            if(m_ComData.WaveTreeNode != null && m_ComData.WaveTreeNode.TreeView != null)
                paramCount += m_ComData.WaveTreeNode.Nodes.Count;
            if(m_ComData.SpectrumTreeNode != null && m_ComData.SpectrumTreeNode.TreeView != null)
                paramCount += m_ComData.SpectrumTreeNode.Nodes.Count;
            if(m_ComData.EnvelopeTreeNode != null && m_ComData.EnvelopeTreeNode.TreeView != null)
                paramCount += m_ComData.EnvelopeTreeNode.Nodes.Count;
            if(m_ComData.EnvelopeSpectrumTreeNode != null && m_ComData.EnvelopeSpectrumTreeNode.TreeView != null)
                paramCount += m_ComData.EnvelopeSpectrumTreeNode.Nodes.Count;

            if(paramCount >= m_ComData.BoundsAndDefaults.MaxParametersCount)
            {
                // The message text is a resource format string filled in with the limit itself.
                MessageBox.Show(this, string.Format(
                    ResourceLoaderStr.GetString("MaxParametersCountErr"),
                    m_ComData.BoundsAndDefaults.MaxParametersCount),
                    ResourceLoaderStr.GetString("WarningUserErrCaption"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Called in two ways: with a null source node for a new parameter, and with a pasted node,
        /// which keeps its own name when no other parameter uses it.
        /// </summary>
        private string CreateUniqueParameterName(ParameterTreeNode sourceNode,
            string defaultTemplate, string format)
        {
            // The source node is excluded, so its own current name does not count as taken.
            List<string> usedParamNames = PointParameterTreeNode.GetParametersNames(
                m_ComData, sourceNode);

            if(sourceNode != null && sourceNode.ParamProps != null && !usedParamNames.Contains(sourceNode.ParamProps.Name))
            {
                return sourceNode.ParamProps.Name;
            }
            else
            {
                // Empty templates and formats fall back to the resource template and "{0} {1}".
                // Numbering starts at 1.
                if(string.IsNullOrEmpty(defaultTemplate))
                    defaultTemplate = ResourceLoaderStr.GetString("ParamNameTemplate");
                if(string.IsNullOrEmpty(format))
                    format = "{0} {1}";

                // For example, template "Peak", format "{0} {1}" and used names "Peak 1" and "Peak
                // 3" give "Peak 2". The first free number wins, so gaps are filled before higher
                // numbers.
                int i = 1;
                // The loop always ends because the set of used names is finite.
                do
                {
                    string paramName = string.Format(format, defaultTemplate, i);
                    if(!usedParamNames.Contains(paramName))
                        return paramName;
                    i++;
                }
                while(true);
            }
        }

        /// <summary>
        /// Counts only direct children whose data is a remainder band.
        /// </summary>
        private int GetRemainderBandsCount(TreeNode parentNode)
        {
            // Called only with the spectrum group node. Envelope spectrum bands are a different
            // node class and would not be counted.
            int count = 0;
            foreach(ExtTreeNode node in parentNode.Nodes)
            {
                SpectrumBandTreeNode spectrumBand = node as SpectrumBandTreeNode;
                if(spectrumBand != null && spectrumBand.BandDO != null && spectrumBand.BandDO.Properties != null)
                {
                    count += (spectrumBand.BandDO.Properties.BandType == BandTypes.Remainder ? 1 : 0);
                }
            }
            return count;
        }

        /// <summary>
        /// Groups are checked in a fixed order. A node outside all four, or null, gives Undefined.
        /// </summary>
        private TreeNodesGroup GetNodeGroup(TreeNode node)
        {
            // The order matches PointParameterTreeNode.GetNodeGroup, so the editor and its nodes
            // agree on which group a node is in.
            if(ExtTreeNode.CheckNodeEqOrChild(node, m_ComData.WaveTreeNode))
                return TreeNodesGroup.ByWave;
            if(ExtTreeNode.CheckNodeEqOrChild(node, m_ComData.SpectrumTreeNode))
                return TreeNodesGroup.BySpectrum;
            if(ExtTreeNode.CheckNodeEqOrChild(node, m_ComData.EnvelopeTreeNode))
                return TreeNodesGroup.ByEnvelope;
            if(ExtTreeNode.CheckNodeEqOrChild(node, m_ComData.EnvelopeSpectrumTreeNode))
                return TreeNodesGroup.ByEnvelopeSpectrum;
            return TreeNodesGroup.Undefined;
        }

        /// <summary>
        /// Group nodes are saved by class name and parameters by their Guid. Anything else gives
        /// null.
        /// </summary>
        private string GetTreeViewSelectedData()
        {
            PointParameterTreeNode node = treView.SelectedNode as PointParameterTreeNode;
            if(node == null)
                return null;

            // The four group nodes are of four different classes, so their class names cannot
            // clash with each other.
            if(node == m_ComData.WaveTreeNode)
                return m_ComData.WaveTreeNode.GetType().Name;
            if(node == m_ComData.SpectrumTreeNode)
                return m_ComData.SpectrumTreeNode.GetType().Name;
            if(node == m_ComData.EnvelopeTreeNode)
                return m_ComData.EnvelopeTreeNode.GetType().Name;
            if(node == m_ComData.EnvelopeSpectrumTreeNode)
                return m_ComData.EnvelopeSpectrumTreeNode.GetType().Name;

            ParameterTreeNode paramNode = node as ParameterTreeNode;
            // Guid.ToString() gives the 32-digit hyphenated form, which GuidConverter reads back
            // in SetTreeViewSelectedData.
            if(paramNode != null && paramNode.ParamProps != null)
                return paramNode.ParamProps.Identifier.ToString();
            return null;
        }

        private void SetTreeViewSelectedData(string data)
        {
            // Class names are tried first. A match selects that group node and ends the search.
            if(m_ComData.WaveTreeNode != null && m_ComData.WaveTreeNode.GetType().Name == data)
            {
                treView.SelectedNode = m_ComData.WaveTreeNode;
                return;
            }
            if(m_ComData.SpectrumTreeNode != null && m_ComData.SpectrumTreeNode.GetType().Name == data)
            {
                treView.SelectedNode = m_ComData.SpectrumTreeNode;
                return;
            }
            if(m_ComData.EnvelopeTreeNode != null && m_ComData.EnvelopeTreeNode.GetType().Name == data)
            {
                treView.SelectedNode = m_ComData.EnvelopeTreeNode;
                return;
            }
            if(m_ComData.EnvelopeSpectrumTreeNode != null && m_ComData.EnvelopeSpectrumTreeNode.GetType().Name == data)
            {
                treView.SelectedNode = m_ComData.EnvelopeSpectrumTreeNode;
                return;
            }

            // A string that does not parse as a Guid leaves guid empty, and the selection is left
            // unchanged.
            Guid guid = Guid.Empty;
            try
            {
                System.ComponentModel.GuidConverter converter = new System.ComponentModel.GuidConverter();
                guid = (Guid)converter.ConvertFromString(data);
            }
            catch(Exception) { }

            if(guid != Guid.Empty)
            {
                // Groups are searched in tree order. The first matching parameter is selected, and
                // the groups after it are not searched.
                bool found = SelectNodeByGuid(m_ComData.WaveTreeNode, guid);
                if(!found)
                    found = SelectNodeByGuid(m_ComData.SpectrumTreeNode, guid);
                if(!found)
                    found = SelectNodeByGuid(m_ComData.EnvelopeTreeNode, guid);
                if(!found)
                    found = SelectNodeByGuid(m_ComData.EnvelopeSpectrumTreeNode, guid);
            }
        }

        /// <summary>
        /// Searches direct children only and selects the first match. The foreach casts each child
        /// to ParameterTreeNode, so group nodes must hold only parameter nodes.
        /// </summary>
        private bool SelectNodeByGuid(TreeNode parentNode, Guid guid)
        {
            if(parentNode != null)
            {
                foreach(ParameterTreeNode node in parentNode.Nodes)
                {
                    if(node != null && node.ParamProps != null && node.ParamProps.Identifier == guid)
                    {
                        treView.SelectedNode = node;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Builds nodes in a fixed order: calculated parameters, then formulas, then bands.
        /// CreateParameterNode sends bands to the spectrum node.
        /// </summary>
        private void AddWavesTreeNode()
        {
            if(m_ComData.WaveTreeNode.WaveDO == null)
                return;

            if(m_ComData.WaveTreeNode.WaveDO.CalcParameters != null)
            {
                foreach(PECalcParameterDO calcParameter in m_ComData.WaveTreeNode.WaveDO.CalcParameters)
                {
                    if(calcParameter == null) continue;
                    // When Properties is null, CreateParameterNode returns null and the item stays
                    // out of the tree. Because SetData clears the clone's lists after this pass,
                    // the item is also missing from GetData.
                    ParameterTreeNode paramNode = CreateParameterNode(TreeNodesGroup.ByWave, calcParameter.Properties);
                    if(paramNode != null)
                        paramNode.ExternalDataObject = calcParameter;
                }
            }
            if(m_ComData.WaveTreeNode.WaveDO.Formulas != null)
            {
                foreach(PEMonitoringFormulaDO formula in m_ComData.WaveTreeNode.WaveDO.Formulas)
                {
                    if(formula == null) continue;
                    ParameterTreeNode paramNode = CreateParameterNode(TreeNodesGroup.ByWave, formula.Properties);
                    if(paramNode != null)
                        paramNode.ExternalDataObject = formula;
                }
            }
            if(m_ComData.WaveTreeNode.WaveDO.Bands != null)
            {
                foreach(PEBandDO band in m_ComData.WaveTreeNode.WaveDO.Bands)
                {
                    if(band == null) continue;
                    // A band with value type EnvelopeSpectrum lands under the spectrum node. A
                    // band computed in a signal band, such as one typed Peak, lands under the wave
                    // node as a SignalCalcParameterTreeNode.
                    ParameterTreeNode paramNode = CreateParameterNode(TreeNodesGroup.ByWave, band.Properties);
                    if(paramNode != null)
                        paramNode.ExternalDataObject = band;
                }
            }

            m_ComData.WaveTreeNode.Expand();
            m_ComData.SpectrumTreeNode.Expand();
        }

        private void AddEnvelopesTreeNode()
        {
            if(m_ComData.EnvelopeTreeNode.EnvelopeDO == null)
                return;

            if(m_ComData.EnvelopeTreeNode.EnvelopeDO.CalcParameters != null)
            {
                foreach(PECalcParameterDO calcParameter in m_ComData.EnvelopeTreeNode.EnvelopeDO.CalcParameters)
                {
                    if(calcParameter == null) continue;
                    ParameterTreeNode paramNode = CreateParameterNode(TreeNodesGroup.ByEnvelope, calcParameter.Properties);
                    if(paramNode != null)
                        paramNode.ExternalDataObject = calcParameter;
                }
            }
            if(m_ComData.EnvelopeTreeNode.EnvelopeDO.Formulas != null)
            {
                foreach(PEMonitoringFormulaDO formula in m_ComData.EnvelopeTreeNode.EnvelopeDO.Formulas)
                {
                    if(formula == null) continue;
                    ParameterTreeNode paramNode = CreateParameterNode(TreeNodesGroup.ByEnvelope, formula.Properties);
                    if(paramNode != null)
                        paramNode.ExternalDataObject = formula;
                }
            }
            if(m_ComData.EnvelopeTreeNode.EnvelopeDO.Bands != null)
            {
                foreach(PEBandDO band in m_ComData.EnvelopeTreeNode.EnvelopeDO.Bands)
                {
                    if(band == null) continue;
                    // In the envelope signal, a band typed ModulationFactorPerc goes under the
                    // envelope spectrum node, and any other band goes under the envelope node.
                    ParameterTreeNode paramNode = CreateParameterNode(TreeNodesGroup.ByEnvelope, band.Properties);
                    if(paramNode != null)
                        paramNode.ExternalDataObject = band;
                }
            }

            m_ComData.EnvelopeTreeNode.Expand();
            m_ComData.EnvelopeSpectrumTreeNode.Expand();
        }

        /// <summary>
        /// Must stay serializable, because the clipboard data object holds it.
        /// </summary>
        [Serializable]
        private class ClipboardData
        {
            /// <summary>
            /// Compared with the target's group on paste.
            /// </summary>
            public TreeNodesGroup NodesGroup;
            public Type NodeType;
            public Type ParamPropsType;
            /// <summary>
            /// -1 marks "not set". For BandType it means the parameter is not a band, which
            /// GetDefaultProperties(ValueTypes, BandTypes) also treats as "no band".
            /// </summary>
            public ValueTypes ValueType = ValueTypes.Undefined;
            public BandTypes BandType = BandTypes.Undefined;
            /// <summary>
            /// The node's data object. It goes onto the clipboard with the rest of this object, so
            /// it has to be serializable too.
            /// </summary>
            public object DataObject;
        }

        /// <summary>
        /// Parameters sort by OrderNumer. Group nodes sort by TreeNodesGroup order: wave, spectrum,
        /// envelope, envelope spectrum. Any other pair compares as equal.
        /// </summary>
        private class TreeNodesSorter : IComparer
        {
            /// <summary>
            /// For example, parameters numbered 3 and 5 compare as -1. Group nodes compare by their
            /// TreeNodesGroup value, so wave (1) comes before envelope (3).
            /// </summary>
            public int Compare(object x, object y)
            {
                ParameterTreeNode tnx = x as ParameterTreeNode;
                ParameterTreeNode tny = y as ParameterTreeNode;
                if(tnx != null && tny != null)
                {
                    if(tnx.ParamProps != null && tny.ParamProps != null)
                    {
                        if(tnx.ParamProps.OrderNumer < tny.ParamProps.OrderNumer)
                            return -1;
                        if(tnx.ParamProps.OrderNumer > tny.ParamProps.OrderNumer)
                            return 1;
                    }
                    // Two parameters compare as equal when either of them lacks properties.
                    return 0;
                }
                PointParameterTreeNode pptnx = x as PointParameterTreeNode;
                PointParameterTreeNode pptny = y as PointParameterTreeNode;
                if(pptnx != null && pptny != null)
                {
                    int gx = (int)pptnx.GetNodeGroup();
                    int gy = (int)pptny.GetNodeGroup();

                    if(gx < gy)
                        return -1;
                    if(gx > gy)
                        return 1;
                }
                // A parameter against a group node, or any pair that are not both editor nodes,
                // compares as equal.
                return 0;
            }
        }
        #endregion

        #region Обработчики событий
        /// <summary>
        /// A right or left press selects the node under the cursor and picks the context menu for
        /// its kind. For parameter nodes, the "create" submenu follows the parent group.
        /// </summary>
        private void treView_MouseDown(object sender, MouseEventArgs e)
        {
            // No button check is made, so a press of any mouse button selects the node. The node
            // under the cursor is selected first so the update handlers below see it.
            TreeNode node = treView.GetNodeAt(e.X, e.Y);
            if(node != null)
            {
                treView.SelectedNode = node;
                // The wave and envelope group nodes share the signal menu. Their create handlers
                // find the right group from the selection.
                if(node == m_ComData.WaveTreeNode || node == m_ComData.EnvelopeTreeNode)
                {
                    treView.ContextMenuStrip = cmnuSignalMenu;
                }
                else if(node == m_ComData.SpectrumTreeNode)
                {
                    treView.ContextMenuStrip = cmnuSpectrumMenu;
                }
                else if(node == m_ComData.EnvelopeSpectrumTreeNode)
                {
                    treView.ContextMenuStrip = cmnuEnvelopeSpectrumMenu;
                }
                else
                {
                    // The create submenu is swapped for the one that matches the parent group, so
                    // a parameter offers the same create items as its group node.
                    treView.ContextMenuStrip = cmnuParameterMenu;
                    if(node.Parent == m_ComData.WaveTreeNode || node.Parent == m_ComData.EnvelopeTreeNode)
                        createParameterMenuItem.DropDown = cmnuSignalSubMenuCreate;
                    else if(node.Parent == m_ComData.SpectrumTreeNode)
                        createParameterMenuItem.DropDown = cmnuSpectrumSubMenuCreate;
                    else if(node.Parent == m_ComData.EnvelopeSpectrumTreeNode)
                        createParameterMenuItem.DropDown = cmnuEnvelopeSpectrumSubMenuCreate;
                }
            }
            else
            {
                // A click on empty space removes the context menu, so no menu opens there.
                treView.ContextMenuStrip = null;
            }

            if(treView.ContextMenuStrip != null)
            {
                // This walks the action values by their integer value, from 0 up to the count. It
                // assumes PEUserAction values are contiguous from 0. Updates run only when a menu
                // is attached.
                for(int i = 0; i < Enum.GetValues(typeof(PEUserAction)).Length; i++)
                {
                    Command cmd = m_CmdController.Commands[((PEUserAction)i).ToString()];
                    if(cmd != null)
                        cmd.ProcessUpdates();
                }
            }

            // A click that misses a node keeps the current selection, so this clears the grid only
            // when nothing was selected at all.
            if(treView.SelectedNode == null)
                propertyGrid.SelectedObject = null;
        }

        /// <summary>
        /// The grid's expanded properties are saved before the selection changes and restored in
        /// AfterSelect. A newly selected node therefore opens with the same properties expanded.
        /// </summary>
        private void treView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            PropHelper.GetExpandedProperties(propertyGrid, m_ExpandedPropertiesList);
        }

        private void treView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Group nodes and parameters both build a new property object in ShowProperties. Any
            // other node empties the grid.
            PointParameterTreeNode node = treView.SelectedNode as PointParameterTreeNode;
            if(node != null)
                node.ShowProperties();
            else
                propertyGrid.SelectedObject = null;
            // Applied after ShowProperties so that it acts on the new property object.
            PropHelper.SetExpandedProperties(propertyGrid, m_ExpandedPropertiesList);
        }

        private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // The undo record is made before ApplyProperties copies the grid values into the data.
            // It can then capture the state before the change.
            propertyGrid.Refresh();
            PointParameterTreeNode node = treView.SelectedNode as PointParameterTreeNode;
            if(node != null)
            {
                UndoRedoChangePropertyOp urop = new UndoRedoChangePropertyOp(propertyGrid, e.ChangedItem, node);
                m_ComData.UndoRedo.AddUndo(urop);
                // ApplyProperties copies the grid values into the node's data and redraws. For a
                // calculated parameter whose band type changed, it replaces the data object
                // instead.
                node.ApplyProperties();

                if(DataChangedEvent != null)
                    DataChangedEvent(this, new EventArgs());
            }
        }
        #endregion

        #region Внутренние классы
        /// <summary>
        /// Records one outside button bound through BindToAction.
        /// </summary>
        private struct ExtActionData
        {
            public PEUserAction ActionID;
            public object Instance;
        }

        /// <summary>
        /// Shared by the editor and all its tree nodes. The four group nodes are created once in
        /// the constructor and reused across SetData calls.
        /// </summary>
        private class CommonData
        {
            /// <summary>
            /// Set once in the editor's constructor. Nodes compare against these references to find
            /// their group.
            /// </summary>
            public WaveTreeNode                 WaveTreeNode;
            public SpectrumTreeNode             SpectrumTreeNode;
            public EnvelopeTreeNode             EnvelopeTreeNode;
            public EnvelopeSpectrumTreeNode     EnvelopeSpectrumTreeNode;

            /// <summary>
            /// One history for the whole editor. SetData clears it, and each edit adds one record.
            /// </summary>
            public UndoRedoOpList               UndoRedo = new UndoRedoOpList();
            /// <summary>
            /// Null until SetBD is called, and while it is null the default lookups return null.
            /// </summary>
            public PEParamBoundsAndDefaultsDO   BoundsAndDefaults;

            /// <summary>
            /// Reference tables passed in by the Load methods. They stay null until those methods
            /// are called.
            /// </summary>
            public PERefTItem[]                 UnitsDictionary;
            public PERefTItem[]                 DirectionsDictionary;
            public PERefTItem[]                 AverageTypesDictionary;
            public PERefTItem[]                 SynchTypesDictionary;
            public PERefTItem[]                 WindowTypesDictionary;

            /// <summary>
            /// Event delegates exposed through the editor's properties. Nodes raise them or pass
            /// them on from here.
            /// </summary>
            public PEExceptionHandler           UnhandledExceptionEvent;
            public PEDataChangedHandler         DataChangedEvent;
            public PEEditFormulaEventHandler    EditFormulaEvent;
        }

        /// <summary>
        /// The member order here sets the display order of group nodes in TreeNodesSorter.
        /// </summary>
        private enum TreeNodesGroup
        {
            /// <summary>
            /// The first member, value 0. Group nodes report a real group, so Undefined appears
            /// only for nodes outside all four groups.
            /// </summary>
            Undefined,
            ByWave,
            BySpectrum,
            ByEnvelope,
            ByEnvelopeSpectrum,
        }

        /// <summary>
        /// The member order must match the blank images added in the constructor. Each value is a
        /// slot index in imgList.
        /// </summary>
        private enum ImageIndex
        {
            /// <summary>
            /// ByWave is 0, so the first blank image added in the constructor is the wave slot.
            /// </summary>
            ByWave,
            BySpectrum,
            ByEnvelope,
            ByEnvelopeSpectrum,
            CalcParameter,
            MonitoringFormula
        }

        /// <summary>
        /// Base of every node in this editor. It holds the shared CommonData and provides what all
        /// node kinds need: the group lookup, threshold captions and the list of names in use.
        /// </summary>
        private abstract class PointParameterTreeNode : ExtTreeNode
        {
            protected CommonData CommonData;

            public PointParameterTreeNode(PropertyGrid propertyGrid, CommonData commonData)
                : base(propertyGrid)
            {
                CommonData = commonData;
            }

            /// <summary>
            /// Checked in the fixed order wave, spectrum, envelope, envelope spectrum.
            /// </summary>
            public TreeNodesGroup GetNodeGroup()
            {
                if(CheckNodeEqOrChild(this, CommonData.WaveTreeNode))
                    return TreeNodesGroup.ByWave;
                if(CheckNodeEqOrChild(this, CommonData.SpectrumTreeNode))
                    return TreeNodesGroup.BySpectrum;
                if(CheckNodeEqOrChild(this, CommonData.EnvelopeTreeNode))
                    return TreeNodesGroup.ByEnvelope;
                if(CheckNodeEqOrChild(this, CommonData.EnvelopeSpectrumTreeNode))
                    return TreeNodesGroup.ByEnvelopeSpectrum;
                return TreeNodesGroup.Undefined;
            }

            /// <summary>
            /// Возвращает список включенных порогов
            /// </summary>
            public static string GetThrsList(List<PEParamRegionDO> paramRegions)
            {
                // Gives "-" when no threshold is switched on, and the enabled names joined by "; "
                // otherwise.
                string res = "";
                // For example, one band region with low alarm and high warning switched on gives
                // the low alarm text, then "; ", then the high warning text. A null list, or no
                // enabled level, gives "-".
                if(paramRegions != null)
                {
                    foreach(PEParamRegionDO o in paramRegions)
                    {
                        if(o == null) continue;
                        GetThrsList(ref res, o.Properties);
                    }
                }
                if(string.IsNullOrEmpty(res))
                    res = "-";
                return res;
            }
            /// <summary>
            /// Appends to Res and adds "; " only when Res already holds text. Region types other
            /// than the three handled here add nothing.
            /// </summary>
            public static void GetThrsList(ref string Res, ParamRegionProperties props)
            {
                if(props == null)
                    return;
                // Band regions list all four levels. Trend regions report only the high warning
                // level, under their own label.
                if(props.ParamRegionType == ParamRegionTypes.Band)
                {
                    if(props.HaveLowAlarmLevel)
                        Res += (Res.Length > 0 ? "; " : "") + ResourceLoaderStr.GetString("LowAlarmLevel");
                    if(props.HaveLowWarningLevel)
                        Res += (Res.Length > 0 ? "; " : "") + ResourceLoaderStr.GetString("LowWarningLevel");
                    if(props.HaveHighWarningLevel)
                        Res += (Res.Length > 0 ? "; " : "") + ResourceLoaderStr.GetString("HighWarningLevel");
                    if(props.HaveHighAlarmLevel)
                        Res += (Res.Length > 0 ? "; " : "") + ResourceLoaderStr.GetString("HighAlarmLevel");
                    return;
                }
                if(props.ParamRegionType == ParamRegionTypes.TrendDynAct)
                {
                    if(props.HaveHighWarningLevel)
                        Res += (Res.Length > 0 ? "; " : "") + ResourceLoaderStr.GetString("ThresholdD");
                    return;
                }
                if(props.ParamRegionType == ParamRegionTypes.TrendStatAct)
                {
                    if(props.HaveHighWarningLevel)
                        Res += (Res.Length > 0 ? "; " : "") + ResourceLoaderStr.GetString("ThresholdS");
                    return;
                }
            }

            /// <summary>
            /// Collects names from all four groups in group order, keeping duplicates. Passing the
            /// node being edited leaves its own name out.
            /// </summary>
            public static List<string> GetParametersNames(CommonData commonData,
                TreeNode excludedNode)
            {
                List<string> res = new List<string>();
                res.AddRange(GetParametersNames(commonData.WaveTreeNode, excludedNode));
                res.AddRange(GetParametersNames(commonData.SpectrumTreeNode, excludedNode));
                res.AddRange(GetParametersNames(commonData.EnvelopeTreeNode, excludedNode));
                res.AddRange(GetParametersNames(commonData.EnvelopeSpectrumTreeNode, excludedNode));
                return res;
            }
            public static List<string> GetParametersNames(TreeNode parentNode,
                TreeNode excludedNode)
            {
                // Returns null for a null parent. The caller passes it straight to AddRange, which
                // requires a non-null list.
                List<string> res = null;
                if(parentNode != null)
                {
                    res = new List<string>();
                    foreach(ExtTreeNode node in parentNode.Nodes)
                    {
                        // Compared by reference, so only that exact node is skipped, not other
                        // nodes with the same name.
                        if(node == excludedNode)
                            continue;
                        ParameterTreeNode paramNode = node as ParameterTreeNode;
                        if(paramNode != null && paramNode.ParamProps != null)
                        {
                            res.Add(paramNode.ParamProps.Name);
                        }
                    }
                }
                return res;
            }

            /// <summary>
            /// Copies four reference tables into the property info. The window types table is not
            /// among them.
            /// </summary>
            protected void FillPropertiesInfoDO(PropertiesInfoDO propertiesDO)
            {
                if(propertiesDO != null)
                {
                    propertiesDO.UnitsDic = CommonData.UnitsDictionary;
                    propertiesDO.DirectionsDic = CommonData.DirectionsDictionary;
                    propertiesDO.AverageTypesDic = CommonData.AverageTypesDictionary;
                    propertiesDO.SyncTypesDic = CommonData.SynchTypesDictionary;
                }
            }
        }

        /// <summary>
        /// Holds no data of its own. WaveDO reads and writes through the spectrum node, so both
        /// group nodes always show the same signal object.
        /// </summary>
        private class WaveTreeNode : PointParameterTreeNode
        {
            /// <summary>
            /// The spectrum node passed to the constructor. Reads and writes of WaveDO go through
            /// it.
            /// </summary>
            private SpectrumTreeNode SpectrumTreeNode;

            public WaveTreeNode(SpectrumTreeNode spectrumTreeNode, PropertyGrid propertyGrid, CommonData commonData)
                : base(propertyGrid, commonData)
            {
                SpectrumTreeNode = spectrumTreeNode;
            }

            protected override int GetImageIndex()
            {
                return (int)PointParameterEditor.ImageIndex.ByWave;
            }

            /// <summary>
            /// Builds the caption from the "ByWave" format with the unit short name, the samples
            /// and the frequency range. It gives "ByWaveEmpty" when no signal is loaded.
            /// </summary>
            protected override string GetText()
            {
                if(WaveDO != null && WaveDO.Properties != null)
                {
                    string unitTypeStr = DataHelper.GetShortNameFromDictionary(CommonData.UnitsDictionary,
                        (int)WaveDO.Properties.UnitType);
                    return string.Format(
                        ResourceLoaderStr.GetString("ByWave"),
                        unitTypeStr,
                        WaveDO.Properties.Samples,
                        WaveDO.Properties.LowFrequency,
                        WaveDO.Properties.HighFrequency);
                }
                return ResourceLoaderStr.GetString("ByWaveEmpty");
            }

            public PEWaveParametersDO WaveDO
            {
                get { return SpectrumTreeNode.WaveDO; }
                set
                {
                    // Setting the data refreshes both nodes: the spectrum node through its setter,
                    // and this node here.
                    SpectrumTreeNode.WaveDO = value;
                    Update();
                }
            }

            public override object ExternalDataObject
            {
                get { return WaveDO; }
            }

            /// <summary>
            /// Without a signal, props stays null and the grid is emptied.
            /// </summary>
            public override void ShowProperties()
            {
                PEWavesProperties props = null;
                if(WaveDO != null && WaveDO.Properties != null)
                {
                    PEWavesPropertiesInfoDO propertiesInfoDO = new PEWavesPropertiesInfoDO();
                    propertiesInfoDO.UnitsDic = CommonData.UnitsDictionary;
                    propertiesInfoDO.DirectionsDic = CommonData.DirectionsDictionary;
                    propertiesInfoDO.AverageTypesDic = CommonData.AverageTypesDictionary;
                    propertiesInfoDO.SyncTypesDic = CommonData.SynchTypesDictionary;
                    // AvgMaxNumber is fixed at 1 for the wave signal, while the envelope info
                    // leaves it unset.
                    propertiesInfoDO.AvgMaxNumber = 1;
                    props = new PEWavesProperties(propertiesInfoDO);
                    // RootObject is set after construction because the property object is created
                    // from this same info object.
                    propertiesInfoDO.RootObject = props;
                }
                UpdateProperties(props);
                propertyGrid.SelectedObject = props;
            }

            public override void UpdateProperties(object propertyObject)
            {
                PEWavesProperties props = propertyObject as PEWavesProperties;
                if(props != null && WaveDO != null && WaveDO.Properties != null)
                {
                    props.UnitType.Value = (int)WaveDO.Properties.UnitType;
                    props.Samples.Value = WaveDO.Properties.Samples;
                    props.LowFrequency.Value = WaveDO.Properties.LowFrequency;
                    // HighFrequency is cast to int for the grid field.
                    props.HighFrequency.Value = (int)WaveDO.Properties.HighFrequency;
                    props.SyncType.Value = (int)WaveDO.Properties.AverageSyncType;
                    props.Average.Type.Value = (int)WaveDO.Properties.AverageType;
                    props.Average.Count.Value = WaveDO.Properties.AverageNumber;
                    props.UpdateProperties(null);
                    // The signal settings are shown read-only, so ApplyProperties only runs when a
                    // derived property object allows edits.
                    props.SetReadOnly(true);
                }
            }

            /// <summary>
            /// Copies the grid values back into the wave signal. Update runs even when there is
            /// nothing to copy.
            /// </summary>
            public override void ApplyProperties()
            {
                PEWavesProperties props = propertyGrid.SelectedObject as PEWavesProperties;
                if(props != null && WaveDO != null && WaveDO.Properties != null)
                {
                    WaveDO.Properties.UnitType = (UnitTypes)props.UnitType.Value;
                    WaveDO.Properties.Samples = props.Samples.Value;
                    WaveDO.Properties.LowFrequency = props.LowFrequency.Value;
                    WaveDO.Properties.HighFrequency = props.HighFrequency.Value;
                    WaveDO.Properties.AverageSyncType = (SyncTypes)props.SyncType.Value;
                    WaveDO.Properties.AverageType = (AverageTypes)props.Average.Type.Value;
                    WaveDO.Properties.AverageNumber = props.Average.Count.Value;
                }
                Update();
            }

            /// <summary>
            /// The single snapshot is the whole wave signal object, the same object the spectrum
            /// node snapshots.
            /// </summary>
            public override List<object> GetSelfDataObjects()
            {
                List<object> res = new List<object>();
                // Undo snapshots are binary clones, so later edits do not change a stored state.
                res.Add(Cloner.CloneBinary(WaveDO));
                return res;
            }
            /// <summary>
            /// Restoring goes through the WaveDO setter, so the spectrum node also receives the
            /// restored object and both nodes redraw.
            /// </summary>
            public override void SetSelfDataObjects(List<object> data)
            {
                if(data != null && data.Count > 0)
                    WaveDO = data[0] as PEWaveParametersDO;
            }
        }

        private class SpectrumTreeNode : PointParameterTreeNode
        {
            /// <summary>
            /// The one field that holds the wave signal for both wave group nodes.
            /// </summary>
            private PEWaveParametersDO m_WaveParametersDO;

            public SpectrumTreeNode(PropertyGrid propertyGrid, CommonData commonData)
                : base(propertyGrid, commonData)
            {
            }

            protected override int GetImageIndex()
            {
                return (int)PointParameterEditor.ImageIndex.BySpectrum;
            }

            /// <summary>
            /// Builds the caption from the "BySpectrum" format with the window short name and the
            /// line step. It gives "BySpectrumEmpty" when there are no spectrum settings.
            /// </summary>
            protected override string GetText()
            {
                Zenledor.DomainObjects.SpectrumProperties SpectrumPropertiesDO = null;
                if(WaveDO != null && WaveDO.Properties != null)
                {
                    SpectrumPropertiesDO = WaveDO.Properties.Spectrum;
                }
                if(SpectrumPropertiesDO != null)
                {
                    string windowStr = DataHelper.GetShortNameFromDictionary(CommonData.WindowTypesDictionary,
                        (int)SpectrumPropertiesDO.WindowType);
                    // The line step is the high frequency divided by the number of lines, rounded
                    // to 3 decimals. For example, 1600 and 400 lines give 4.
                    double step = Math.Round((double)(WaveDO.Properties.HighFrequency / SpectrumPropertiesDO.Lines), 3);
                    return string.Format(
                        ResourceLoaderStr.GetString("BySpectrum"), windowStr, step);
                }
                return ResourceLoaderStr.GetString("BySpectrumEmpty");
            }

            /// <summary>
            /// Setting this redraws only this node. The wave node's setter redraws the wave node.
            /// </summary>
            public PEWaveParametersDO WaveDO
            {
                get { return m_WaveParametersDO; }
                set
                {
                    m_WaveParametersDO = value;
                    Update();
                }
            }

            /// <summary>
            /// Null when no signal or no signal properties are loaded. The methods here use this as
            /// their "no data" test.
            /// </summary>
            public Zenledor.DomainObjects.SpectrumProperties SpectrumPropertiesDO
            {
                get
                {
                    if(WaveDO != null && WaveDO.Properties != null)
                    {
                        return WaveDO.Properties.Spectrum;
                    }
                    return null;
                }
            }

            public override object ExternalDataObject
            {
                get { return WaveDO; }
            }

            protected PEParamSpectrumBoundsAndDefaultsDO SpectrumBD
            {
                get
                {
                    if(CommonData.BoundsAndDefaults != null)
                        return CommonData.BoundsAndDefaults.SpectrumBD;
                    return null;
                }
            }

            /// <summary>
            /// The spectrum info carries only average types and window types.
            /// </summary>
            public override void ShowProperties()
            {
                PPEWaveSpectrumProperties props = null;
                if(SpectrumPropertiesDO != null)
                {
                    PESpectrumPropertiesInfoDO propertiesInfoDO = new PESpectrumPropertiesInfoDO();
                    propertiesInfoDO.AverageTypesDic = CommonData.AverageTypesDictionary;
                    propertiesInfoDO.WindowDic = CommonData.WindowTypesDictionary;
                    props = new PPEWaveSpectrumProperties(propertiesInfoDO);
                }
                UpdateProperties(props);
                propertyGrid.SelectedObject = props;
            }

            public override void UpdateProperties(object propertyObject)
            {
                PPEWaveSpectrumProperties props = propertyObject as PPEWaveSpectrumProperties;
                if(props != null && SpectrumPropertiesDO != null)
                {
                    // The spectrum settings are shown read-only, like the signal settings.
                    props.Window.Value = (int)WaveDO.Properties.Spectrum.WindowType;
                    props.Lines.Value = WaveDO.Properties.Spectrum.Lines;
                    props.Average.Type.Value = (int)WaveDO.Properties.Spectrum.AverageType;
                    props.Average.AvgPercent.Value = (int)WaveDO.Properties.Spectrum.OverlapValue;
                    props.Average.Number.Value = WaveDO.Properties.Spectrum.AverageNumber;
                    props.UpdateProperties(null);
                    props.SetReadOnly(true);
                }
            }

            /// <summary>
            /// Writes the spectrum fields of the shared wave signal, so the wave group's data
            /// changes as well.
            /// </summary>
            public override void ApplyProperties()
            {
                PPEWaveSpectrumProperties props = propertyGrid.SelectedObject as PPEWaveSpectrumProperties;
                if(props != null && SpectrumPropertiesDO != null)
                {
                    WaveDO.Properties.Spectrum.WindowType = (WindowTypes)props.Window.Value;
                    WaveDO.Properties.Spectrum.Lines = props.Lines.Value;
                    WaveDO.Properties.Spectrum.AverageType = (AverageTypes)props.Average.Type.Value;
                    WaveDO.Properties.Spectrum.OverlapValue = props.Average.AvgPercent.Value;
                    WaveDO.Properties.Spectrum.AverageNumber = props.Average.Number.Value;
                }
                Update();
            }

            /// <summary>
            /// Also one snapshot of the whole wave signal, taken through this node's own field.
            /// </summary>
            public override List<object> GetSelfDataObjects()
            {
                List<object> res = new List<object>();
                res.Add(Cloner.CloneBinary(WaveDO));
                return res;
            }

            public override void SetSelfDataObjects(List<object> data)
            {
                if(data != null && data.Count > 0)
                    WaveDO = data[0] as PEWaveParametersDO;
            }
        }

        private class EnvelopeTreeNode : PointParameterTreeNode
        {
            /// <summary>
            /// Reads and writes of EnvelopeDO go through this node.
            /// </summary>
            private EnvelopeSpectrumTreeNode EnvelopeSpectrumTreeNode;

            public EnvelopeTreeNode(EnvelopeSpectrumTreeNode envelopeSpectrumTreeNode, PropertyGrid propertyGrid, CommonData commonData)
                : base(propertyGrid, commonData)
            {
                EnvelopeSpectrumTreeNode = envelopeSpectrumTreeNode;
            }

            protected override int GetImageIndex()
            {
                return (int)PointParameterEditor.ImageIndex.ByEnvelope;
            }

            protected override string GetText()
            {
                if(EnvelopeDO != null && EnvelopeDO.Properties != null)
                {
                    string unitTypeStr = DataHelper.GetShortNameFromDictionary(CommonData.UnitsDictionary,
                        (int)EnvelopeDO.Properties.UnitType);
                    // Both stay empty when the envelope has no filter, and the caption then shows
                    // nothing in those places.
                    string lowPass = "";
                    string highPass = "";
                    if(EnvelopeDO.Properties.FiltersCount > 0)
                    {
                        // Only the first filter is shown, truncated to whole numbers.
                        lowPass = ((int)(EnvelopeDO.Properties.GetFilter(0).LowFrequency)).ToString();
                        highPass = ((int)(EnvelopeDO.Properties.GetFilter(0).HighFrequency)).ToString();
                    }
                    return string.Format(
                        ResourceLoaderStr.GetString("ByEnvelope"),
                        unitTypeStr,
                        EnvelopeDO.Properties.Samples,
                        EnvelopeDO.Properties.LowFrequency,
                        EnvelopeDO.Properties.HighFrequency,
                        lowPass,
                        highPass);
                }
                return ResourceLoaderStr.GetString("ByEnvelopeEmpty");
            }

            /// <summary>
            /// Mirrors WaveTreeNode.WaveDO: the envelope spectrum node holds the object, and both
            /// nodes redraw on set.
            /// </summary>
            public PEEnvelopeParametersDO EnvelopeDO
            {
                get { return EnvelopeSpectrumTreeNode.EnvelopeDO; }
                set
                {
                    EnvelopeSpectrumTreeNode.EnvelopeDO = value;
                    Update();
                }
            }

            public override object ExternalDataObject
            {
                get { return EnvelopeDO; }
            }

            /// <summary>
            /// Unlike the wave node, no AvgMaxNumber is set here.
            /// </summary>
            public override void ShowProperties()
            {
                PEEnvelopesProperties props = null;
                if(EnvelopeDO != null && EnvelopeDO.Properties != null)
                {
                    PEEnvelopesPropertiesInfoDO propertiesInfoDO = new PEEnvelopesPropertiesInfoDO();
                    propertiesInfoDO.UnitsDic = CommonData.UnitsDictionary;
                    propertiesInfoDO.DirectionsDic = CommonData.DirectionsDictionary;
                    propertiesInfoDO.AverageTypesDic = CommonData.AverageTypesDictionary;
                    propertiesInfoDO.SyncTypesDic = CommonData.SynchTypesDictionary;
                    props = new PEEnvelopesProperties(propertiesInfoDO);
                    propertiesInfoDO.RootObject = props;
                }
                UpdateProperties(props);
                propertyGrid.SelectedObject = props;
            }

            public override void UpdateProperties(object propertyObject)
            {
                PEEnvelopesProperties props = propertyObject as PEEnvelopesProperties;
                if(props != null && EnvelopeDO != null && EnvelopeDO.Properties != null)
                {
                    props.UnitType.Value = (int)EnvelopeDO.Properties.UnitType;
                    props.Samples.Value = EnvelopeDO.Properties.Samples;
                    props.LowFrequency.Value = EnvelopeDO.Properties.LowFrequency;
                    props.HighFrequency.Value = (int)EnvelopeDO.Properties.HighFrequency;
                    props.SyncType.Value = (int)EnvelopeDO.Properties.AverageSyncType;
                    // Only the first filter reaches the grid. With no filter, the grid's filter
                    // value is null.
                    if(EnvelopeDO.Properties.FiltersCount > 0)
                    {
                        PassBand filter = EnvelopeDO.Properties.GetFilter(0);
                        // A new PEFilterDO receives the two frequencies, so the grid never holds
                        // the PassBand itself.
                        props.Filter.Value = new PEFilterDO();
                        props.Filter.Value.LowFrequency = filter.LowFrequency;
                        props.Filter.Value.HighFrequency = filter.HighFrequency;
                    }
                    else
                    {
                        props.Filter.Value = null;
                    }
                    props.UpdateProperties(null);
                    props.SetReadOnly(true);
                }
            }

            public override void ApplyProperties()
            {
                PEEnvelopesProperties props = propertyGrid.SelectedObject as PEEnvelopesProperties;
                if(props != null && EnvelopeDO != null && EnvelopeDO.Properties != null)
                {
                    EnvelopeDO.Properties.UnitType = (UnitTypes)props.UnitType.Value;
                    EnvelopeDO.Properties.Samples = props.Samples.Value;
                    EnvelopeDO.Properties.LowFrequency = props.LowFrequency.Value;
                    EnvelopeDO.Properties.HighFrequency = props.HighFrequency.Value;
                    EnvelopeDO.Properties.AverageSyncType = (SyncTypes)props.SyncType.Value;

                    // All filters are removed, and at most one is added back. The data is left
                    // with zero or one filter.
                    while(EnvelopeDO.Properties.FiltersCount > 0)
                        EnvelopeDO.Properties.DeleteFilter(0);

                    if(props.Filter.Value != null)
                    {
                        PassBand filter = new PassBand();
                        // The filter is added first and filled in afterwards. The added instance
                        // is the one being set.
                        EnvelopeDO.Properties.AddFilter(filter);

                        filter.LowFrequency = props.Filter.Value.LowFrequency;
                        filter.HighFrequency = props.Filter.Value.HighFrequency;
                    }
                }
                Update();
            }

            public override List<object> GetSelfDataObjects()
            {
                List<object> res = new List<object>();
                res.Add(Cloner.CloneBinary(EnvelopeDO));
                return res;
            }
            public override void SetSelfDataObjects(List<object> data)
            {
                if(data != null && data.Count > 0)
                    EnvelopeDO = data[0] as PEEnvelopeParametersDO;
            }
        }

        private class EnvelopeSpectrumTreeNode : PointParameterTreeNode
        {
            /// <summary>
            /// The one field that holds the envelope signal for both envelope group nodes.
            /// </summary>
            private PEEnvelopeParametersDO m_EnvelopeParametersDO;

            public EnvelopeSpectrumTreeNode(PropertyGrid propertyGrid, CommonData commonData)
                : base(propertyGrid, commonData)
            {
            }

            protected override int GetImageIndex()
            {
                return (int)PointParameterEditor.ImageIndex.ByEnvelopeSpectrum;
            }

            /// <summary>
            /// Uses the same caption scheme as the spectrum node, built from the envelope's high
            /// frequency and the envelope spectrum's line count.
            /// </summary>
            protected override string GetText()
            {
                EnvelopeSpectrumProperties SpectrumPropertiesDO = null;
                if(EnvelopeDO != null && EnvelopeDO.Properties != null)
                {
                    SpectrumPropertiesDO = EnvelopeDO.Properties.EnvelopeSpectrum;
                }
                if(SpectrumPropertiesDO != null)
                {
                    string windowStr = DataHelper.GetShortNameFromDictionary(CommonData.WindowTypesDictionary,
                        (int)SpectrumPropertiesDO.WindowType);
                    double step = Math.Round((double)(EnvelopeDO.Properties.HighFrequency / SpectrumPropertiesDO.Lines), 3);
                    return string.Format(
                        ResourceLoaderStr.GetString("ByEnvelopeSpectrum"), windowStr, step);
                }
                return ResourceLoaderStr.GetString("ByEnvelopeSpectrumEmpty");
            }

            protected PEParamSpectrumBoundsAndDefaultsDO EnvelopeSpectrumBD
            {
                get
                {
                    if(CommonData.BoundsAndDefaults != null)
                        return CommonData.BoundsAndDefaults.EnvelopeSpectrumBD;
                    return null;
                }
            }

            public PEEnvelopeParametersDO EnvelopeDO
            {
                get { return m_EnvelopeParametersDO; }
                set
                {
                    m_EnvelopeParametersDO = value;
                    Update();
                }
            }

            /// <summary>
            /// Null without a signal or its properties. The grid and caption code use this as the
            /// "no data" test.
            /// </summary>
            public EnvelopeSpectrumProperties SpectrumPropertiesDO
            {
                get
                {
                    if(EnvelopeDO != null && EnvelopeDO.Properties != null)
                    {
                        return EnvelopeDO.Properties.EnvelopeSpectrum;
                    }
                    return null;
                }
            }

            public override object ExternalDataObject
            {
                get { return EnvelopeDO; }
            }

            public override void ShowProperties()
            {
                PPEEnvelopeSpectrumProperties props = null;
                if(SpectrumPropertiesDO != null)
                {
                    PESpectrumPropertiesInfoDO propertiesInfoDO = new PESpectrumPropertiesInfoDO();
                    propertiesInfoDO.AverageTypesDic = CommonData.AverageTypesDictionary;
                    propertiesInfoDO.WindowDic = CommonData.WindowTypesDictionary;
                    props = new PPEEnvelopeSpectrumProperties(propertiesInfoDO);
                }
                UpdateProperties(props);
                propertyGrid.SelectedObject = props;
            }

            public override void UpdateProperties(object propertyObject)
            {
                PPEEnvelopeSpectrumProperties props = propertyObject as PPEEnvelopeSpectrumProperties;
                if(props != null && SpectrumPropertiesDO != null)
                {
                    props.Window.Value = (int)EnvelopeDO.Properties.EnvelopeSpectrum.WindowType;
                    props.Lines.Value = EnvelopeDO.Properties.EnvelopeSpectrum.Lines;
                    props.Average.Type.Value = (int)EnvelopeDO.Properties.EnvelopeSpectrum.AverageType;
                    props.Average.AvgPercent.Value = (int)EnvelopeDO.Properties.EnvelopeSpectrum.OverlapValue;
                    props.Average.Number.Value = EnvelopeDO.Properties.EnvelopeSpectrum.AverageNumber;
                    props.UpdateProperties(null);
                    props.SetReadOnly(true);
                }
            }

            /// <summary>
            /// Writes into the shared envelope signal, so the envelope group's data changes as
            /// well.
            /// </summary>
            public override void ApplyProperties()
            {
                PPEEnvelopeSpectrumProperties props = propertyGrid.SelectedObject as PPEEnvelopeSpectrumProperties;
                if(props != null && SpectrumPropertiesDO != null)
                {
                    EnvelopeDO.Properties.EnvelopeSpectrum.WindowType = (WindowTypes)props.Window.Value;
                    EnvelopeDO.Properties.EnvelopeSpectrum.Lines = props.Lines.Value;
                    EnvelopeDO.Properties.EnvelopeSpectrum.AverageType = (AverageTypes)props.Average.Type.Value;
                    EnvelopeDO.Properties.EnvelopeSpectrum.OverlapValue = props.Average.AvgPercent.Value;
                    EnvelopeDO.Properties.EnvelopeSpectrum.AverageNumber = props.Average.Number.Value;
                }
                Update();
            }

            public override List<object> GetSelfDataObjects()
            {
                List<object> res = new List<object>();
                res.Add(Cloner.CloneBinary(EnvelopeDO));
                return res;
            }
            public override void SetSelfDataObjects(List<object> data)
            {
                if(data != null && data.Count > 0)
                    EnvelopeDO = data[0] as PEEnvelopeParametersDO;
            }
        }

        /// <summary>
        /// Base of all parameter nodes, which is the type Delete, Copy and the sorter look for.
        /// Subclasses expose their properties and threshold regions through the two abstract
        /// members.
        /// </summary>
        private abstract class ParameterTreeNode : PointParameterTreeNode
        {
            public ParameterTreeNode(PropertyGrid propertyGrid, CommonData commonData)
                : base(propertyGrid, commonData)
            {
            }

            /// <summary>
            /// Null when the node holds no data, and most callers test for that before use.
            /// </summary>
            public abstract ParameterProperties ParamProps { get; }

            public abstract List<PEParamRegionDO> ParamRegionProps { get; }

            /// <summary>
            /// Adds the names in use, the rotation limit and the owning signal's frequency range to
            /// the shared tables.
            /// </summary>
            protected void FillParametersPropertiesInfoDO(PPEParametersPropertiesInfoDO propertiesDO)
            {
                if(propertiesDO != null)
                {
                    FillPropertiesInfoDO(propertiesDO);
                    // The node's own name is left out, so keeping the current name does not count
                    // as a clash.
                    propertiesDO.UsedDescNames = GetParametersNames(CommonData, this);
                    if(CommonData.BoundsAndDefaults != null)
                    {
                        propertiesDO.MaxRotationNumber = CommonData.BoundsAndDefaults.MaxRotationNumber;
                        // The signal frequency range comes from the wave signal for wave and
                        // spectrum parameters, and from the envelope signal for the envelope
                        // groups. A parameter in an empty group gets none.
                        if(((Parent == CommonData.WaveTreeNode) && (CommonData.WaveTreeNode.WaveDO != null) && (CommonData.WaveTreeNode.WaveDO.Properties != null)) ||
                            ((Parent == CommonData.SpectrumTreeNode) && (CommonData.SpectrumTreeNode.WaveDO != null) && (CommonData.SpectrumTreeNode.WaveDO.Properties != null)))
                        {
                            // In this branch the range is read from the wave node, whose WaveDO
                            // comes from the spectrum node's field. A spectrum band therefore gets
                            // the same numbers as a wave parameter.
                            propertiesDO.SignalLowFrequency = CommonData.WaveTreeNode.WaveDO.Properties.LowFrequency;
                            propertiesDO.SignalHighFrequency = CommonData.WaveTreeNode.WaveDO.Properties.HighFrequency;
                        }
                        if(((Parent == CommonData.EnvelopeTreeNode) && (CommonData.EnvelopeTreeNode.EnvelopeDO != null) && (CommonData.EnvelopeTreeNode.EnvelopeDO.Properties != null)) ||
                            ((Parent == CommonData.EnvelopeSpectrumTreeNode) && (CommonData.EnvelopeSpectrumTreeNode.EnvelopeDO != null) && (CommonData.EnvelopeSpectrumTreeNode.EnvelopeDO.Properties != null)))
                        {
                            propertiesDO.SignalLowFrequency = CommonData.EnvelopeTreeNode.EnvelopeDO.Properties.LowFrequency;
                            propertiesDO.SignalHighFrequency = CommonData.EnvelopeTreeNode.EnvelopeDO.Properties.HighFrequency;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Base for nodes whose defaults come from a signal (wave or envelope) rather than from a
        /// spectrum.
        /// </summary>
        private abstract class SignalParameterTreeNode : ParameterTreeNode
        {
            public SignalParameterTreeNode(PropertyGrid propertyGrid, CommonData commonData)
                : base(propertyGrid, commonData)
            {
            }
            
            /// <summary>
            /// Builds the caption from "ParameterCaptionFormat": name, unit short name, value type
            /// text and the enabled thresholds. It is empty without properties.
            /// </summary>
            protected override string GetText()
            {
                string res = "";
                if(ParamProps != null)
                {
                    string threshold = GetThrsList(ParamRegionProps);
                    string unitTypeStr = DataHelper.GetShortNameFromDictionary(CommonData.UnitsDictionary,
                        (int)ParamProps.UnitType);
                    string valueTypeStr = DataHelper.GetValueTypeString(ParamProps.ParameterValueType);
                    res = string.Format(
                        ResourceLoaderStr.GetString("ParameterCaptionFormat"),
                        ParamProps.Name, unitTypeStr, valueTypeStr, threshold);
                }
                return res;
            }

            protected override System.Drawing.Font GetFont()
            {
                if(ParamProps != null)
                {
                    // Parameters that are not calculated are drawn in the highlighted font.
                    if(!ParamProps.IsCalculated)
                        return HighlightedFont;
                    else
                        return RegularFont;
                }
                return base.GetFont();
            }

            public PEParamSignalBoundsAndDefaultsDO GetDefaultDO()
            {
                return GetDefaultDO(CommonData, GetNodeGroup());
            }
            /// <summary>
            /// Only ByWave and ByEnvelope have signal defaults. The spectrum groups and Undefined
            /// give null.
            /// </summary>
            public static PEParamSignalBoundsAndDefaultsDO GetDefaultDO(CommonData comData, TreeNodesGroup group)
            {
                if(comData.BoundsAndDefaults != null)
                {
                    if(group == TreeNodesGroup.ByWave)
                        return comData.BoundsAndDefaults.WaveBD;
                    if(group == TreeNodesGroup.ByEnvelope)
                        return comData.BoundsAndDefaults.EnvelopeBD;
                }
                return null;
            }

            public PECalcParameterDO GetSignalDefaultProperties()
            {
                if(ParamProps != null)
                    return GetSignalDefaultProperties(GetDefaultDO(), ParamProps.ParameterValueType);
                return null;
            }
            /// <summary>
            /// The defaults must not be null; callers check before calling. A value type without a
            /// signal default gives null.
            /// </summary>
            public static PECalcParameterDO GetSignalDefaultProperties(PEParamSignalBoundsAndDefaultsDO defaultDO,
                ValueTypes parameterValueType)
            {
                // Formula and the spectrum value types have no signal default here and fall
                // through to null.
                switch(parameterValueType)
                {
                    case ValueTypes.Average:
                        return defaultDO.AverageDefaultProperties;
                    case ValueTypes.Peak:
                        return defaultDO.PeakDefaultProperties;
                    case ValueTypes.PeakPeak:
                        return defaultDO.PeakPeakDefaultProperties;
                    case ValueTypes.Crest:
                        return defaultDO.CrestDefaultProperties;
                    case ValueTypes.Skewness:
                        return defaultDO.SkewnessDefaultProperties;
                    case ValueTypes.Kurtosis:
                        return defaultDO.KurtosisDefaultProperties;
                    case ValueTypes.EquipmentPeak:
                        return defaultDO.EqPeakDefaultProperties;
                    case ValueTypes.EquipmentPeakPeak:
                        return defaultDO.EqPeakPeakDefaultProperties;
                    case ValueTypes.WaveRms:
                        return defaultDO.WaveRmsDefaultProperties;
                    default:
                        return null;
                }
            }

            public List<PEBandDO> GetInBandDefaultProperties()
            {
                if(ParamProps != null)
                    return GetInBandDefaultProperties(GetDefaultDO(), ParamProps.ParameterValueType);
                return null;
            }
            /// <summary>
            /// Average and WaveRms have no in-band defaults and give null.
            /// </summary>
            public static List<PEBandDO> GetInBandDefaultProperties(PEParamSignalBoundsAndDefaultsDO defaultDO,
                ValueTypes parameterValueType)
            {
                switch(parameterValueType)
                {
                    case ValueTypes.Peak:
                        return defaultDO.PeakInBandDefaultProperties;
                    case ValueTypes.PeakPeak:
                        return defaultDO.PeakPeakInBandDefaultProperties;
                    case ValueTypes.Crest:
                        return defaultDO.CrestInBandDefaultProperties;
                    case ValueTypes.Skewness:
                        return defaultDO.SkewnessInBandDefaultProperties;
                    case ValueTypes.Kurtosis:
                        return defaultDO.KurtosisInBandDefaultProperties;
                    case ValueTypes.EquipmentPeak:
                        return defaultDO.EqPeakInBandDefaultProperties;
                    case ValueTypes.EquipmentPeakPeak:
                        return defaultDO.EqPeakPeakInBandDefaultProperties;
                    default:
                        return null;
                }
            }

            public PEParameterDO GetDefaultProperties(bool InBand)
            {
                if(ParamProps != null)
                    return GetDefaultProperties(CommonData, GetNodeGroup(), ParamProps.ParameterValueType, InBand);
                return null;
            }
            /// <summary>
            /// For example, Crest with inBand true returns what DataHelper.GetFirstBandDO picks
            /// from CrestInBandDefaultProperties, and with inBand false it returns
            /// CrestDefaultProperties. Formula ignores inBand, and value types not listed give
            /// null.
            /// </summary>
            public static PEParameterDO GetDefaultProperties(CommonData comData, TreeNodesGroup group,
                ValueTypes parameterValueType, bool inBand)
            {
                PEParamSignalBoundsAndDefaultsDO defaultDO = GetDefaultDO(comData, group);
                if(defaultDO != null)
                {
                    switch(parameterValueType)
                    {
                        case ValueTypes.Average:
                        case ValueTypes.Peak:
                        case ValueTypes.PeakPeak:
                        case ValueTypes.Crest:
                        case ValueTypes.Skewness:
                        case ValueTypes.Kurtosis:
                        case ValueTypes.EquipmentPeak:
                        case ValueTypes.EquipmentPeakPeak:
                        case ValueTypes.WaveRms:
                            if(inBand)
                                return DataHelper.GetFirstBandDO(GetInBandDefaultProperties(defaultDO, parameterValueType));
                            else
                                return GetSignalDefaultProperties(defaultDO, parameterValueType);
                        case ValueTypes.Formula:
                            return defaultDO.FormulaDefaultProperties;
                    }
                }
                return null;
            }

            public PEParameterDO GetDefaultProperties(BandTypes bandType)
            {
                if(ParamProps != null)
                    return GetDefaultProperties(ParamProps.ParameterValueType, bandType);
                return null;
            }
            /// <summary>
            /// Unlike the static overload, this one takes the group from the node's own position in
            /// the tree.
            /// </summary>
            public PEParameterDO GetDefaultProperties(ValueTypes parameterValueType, BandTypes bandType)
            {
                PEParamSignalBoundsAndDefaultsDO defaultDO = GetDefaultDO();
                if(defaultDO != null)
                {
                    switch(parameterValueType)
                    {
                        case ValueTypes.Average:
                        case ValueTypes.Peak:
                        case ValueTypes.PeakPeak:
                        case ValueTypes.Crest:
                        case ValueTypes.Skewness:
                        case ValueTypes.Kurtosis:
                        case ValueTypes.EquipmentPeak:
                        case ValueTypes.EquipmentPeakPeak:
                        case ValueTypes.WaveRms:
                            // A band type of -1 asks for the plain signal default. Any other value
                            // asks for the in-band default of that band type.
                            if(bandType == BandTypes.Undefined)
                                return GetSignalDefaultProperties(defaultDO, parameterValueType);
                            else
                                return DataHelper.GetByTypeBandDO(GetInBandDefaultProperties(defaultDO, parameterValueType), bandType);
                        case ValueTypes.Formula:
                            return defaultDO.FormulaDefaultProperties;
                    }
                }
                return null;
            }

            /// <summary>
            /// Looks among this node's siblings, which include the node itself when it holds a
            /// calculated parameter.
            /// </summary>
            public bool ParameterBySignalIsPresent()
            {
                if(ParamProps != null)
                    return ParameterBySignalIsPresent(Parent, ParamProps.ParameterValueType);
                return false;
            }
            /// <summary>
            /// Only calculated parameters count here; bands and formulas of the same value type do
            /// not.
            /// </summary>
            public static bool ParameterBySignalIsPresent(ExtTreeNode parentNode, ValueTypes valueType)
            {
                // Checks direct children only, and a null parent gives false.
                if(parentNode != null)
                {
                    foreach(ExtTreeNode node in parentNode.Nodes)
                    {
                        SignalCalcParameterTreeNode signalCalcParameterNode = node as SignalCalcParameterTreeNode;
                        if(signalCalcParameterNode != null && signalCalcParameterNode.CalcParameterDO != null &&
                            signalCalcParameterNode.ParamProps != null && signalCalcParameterNode.ParamProps.ParameterValueType == valueType)
                            return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Holds either a calculated parameter or a band computed in a band of the signal.
        /// CalcParameterDO and BandDO are two views of the same field, and at most one of them is
        /// non-null.
        /// </summary>
        private class SignalCalcParameterTreeNode : SignalParameterTreeNode
        {
            /// <summary>
            /// Holds either a PECalcParameterDO or a PEBandDO, and the two properties below cast
            /// it.
            /// </summary>
            private PEParameterDO m_ParameterDO;

            public SignalCalcParameterTreeNode(PropertyGrid propertyGrid, CommonData commonData)
                : base(propertyGrid, commonData)
            {
            }

            protected override int GetImageIndex()
            {
                return (int)PointParameterEditor.ImageIndex.CalcParameter;
            }

            /// <summary>
            /// Setting this redraws the node. ApplyProperties relies on that when it swaps the
            /// object.
            /// </summary>
            public PEParameterDO ParameterDO
            {
                get { return m_ParameterDO; }
                set
                {
                    m_ParameterDO = value;
                    Update();
                }
            }

            public PECalcParameterDO CalcParameterDO
            {
                get { return m_ParameterDO as PECalcParameterDO; }
            }

            public PEBandDO BandDO
            {
                get { return m_ParameterDO as PEBandDO; }
            }

            public override object ExternalDataObject
            {
                get { return ParameterDO; }
            }

            /// <summary>
            /// The base setter runs first so the held object is replaced, and then identifiers are
            /// reset on the new object.
            /// </summary>
            public override object ClipboardDataObject
            {
                set
                {
                    base.ClipboardDataObject = value;
                    // Both identifier resets run, but only the one matching the held type has an
                    // object to work on.
                    DataHelper.ResetIdentifiers(CalcParameterDO);
                    DataHelper.ResetIdentifiers(BandDO);
                }
            }

            public override ParameterProperties ParamProps
            {
                get
                {
                    if(CalcParameterDO != null)
                        return CalcParameterDO.Properties;
                    if(BandDO != null)
                        return BandDO.Properties;
                    return null;
                }
            }

            public override List<PEParamRegionDO> ParamRegionProps
            {
                get
                {
                    if(CalcParameterDO != null)
                        return CalcParameterDO.ParamRegions;
                    if(BandDO != null)
                        return BandDO.ParamRegions;
                    return null;
                }
            }

            public override void ShowProperties()
            {
                PPESignalCalcParameterProperties props = null;
                if(ParamProps != null)
                {
                    PPEParametersPropertiesInfoDO propertiesInfoDO = new PPEParametersPropertiesInfoDO();
                    FillParametersPropertiesInfoDO(propertiesInfoDO);

                    // "Whole signal" stays selectable for a calculated parameter, or when a plain
                    // default exists and no calculated parameter of this type is present yet.
                    bool defExists = (CalcParameterDO != null) || ((GetDefaultProperties(false) != null) && !ParameterBySignalIsPresent());
                    // May be null, for example for Average, which has no in-band defaults.
                    List<PEBandDO> includedBands = GetInBandDefaultProperties();
                    // The band's current type is added to the list even when the defaults no
                    // longer offer it. The grid can then still show it.
                    if((BandDO != null) && (BandDO.Properties != null) &&
                        DataHelper.GetByTypeBandDO(includedBands, BandDO.Properties.BandType) == null)
                    {
                        // A new list is made instead of adding to the returned one, so the
                        // defaults list from the bounds is not changed here.
                        if(includedBands == null)
                            includedBands = new List<PEBandDO>();
                        else
                            includedBands = new List<PEBandDO>(includedBands);
                        includedBands.Add(BandDO);
                    }
                    // The band type choices offered depend on whether the whole signal is allowed
                    // and on which bands are listed.
                    propertiesInfoDO.BandTypesDic = DataHelper.GetSignalBandTypesDictionaty(defExists, includedBands);

                    PEParamSignalBoundsAndDefaultsDO defaultDO = GetDefaultDO();
                    if(defaultDO != null)
                        propertiesInfoDO.Units = DataHelper.GetFilterObject(defaultDO.ParameterUnits);
                    props = new PPESignalCalcParameterProperties(propertiesInfoDO);
                }
                UpdateProperties(props);
                propertyGrid.SelectedObject = props;
            }

            public override void UpdateProperties(object propertyObject)
            {
                PPESignalCalcParameterProperties props = propertyObject as PPESignalCalcParameterProperties;
                if(props != null)
                {
                    if(CalcParameterDO != null && CalcParameterDO.Properties != null)
                    {
                        props.DescName.Value = CalcParameterDO.Properties.Name;
                        props.Type.Value = (int)CalcParameterDO.Properties.ParameterValueType;
                        props.UnitType.Value = (int)CalcParameterDO.Properties.UnitType;
                        props.IsCalculated.Value = CalcParameterDO.Properties.IsCalculated;
                        // -1 shows "no band" for a calculated parameter.
                        props.FreqBand.Type.Value = -1;

                        // The threshold filter is the plain signal default for a calculated
                        // parameter and the in-band default of the band type for a band.
                        props.Thresholds.FilterDO = GetSignalDefaultProperties();
                        props.Thresholds.SetValuesFrom(CalcParameterDO);
                    }
                    if(BandDO != null && BandDO.Properties != null)
                    {
                        props.DescName.Value = BandDO.Properties.Name;
                        props.Type.Value = (int)BandDO.Properties.ParameterValueType;
                        props.UnitType.Value = (int)BandDO.Properties.UnitType;
                        props.IsCalculated.Value = BandDO.Properties.IsCalculated;
                        props.FreqBand.Type.Value = (int)BandDO.Properties.BandType;
                        // Rotation is shown only for bands, and the multiplier only for relative
                        // band properties.
                        props.FreqBand.Rotation.Value = BandDO.RotationNumber;
                        if(BandDO.Properties is RelBandProperties)
                            props.FreqBand.Koef.Value = (BandDO.Properties as RelBandProperties).Multiplier;
                        props.FreqBand.LowFrequency.Value = BandDO.Properties.LowBandRange;
                        props.FreqBand.HighFrequency.Value = BandDO.Properties.HighBandRange;

                        props.Thresholds.FilterDO = GetDefaultProperties(BandDO.Properties.BandType);
                        props.Thresholds.SetValuesFrom(BandDO);
                    }
                    // With no default found, the parameter's own data is used as the threshold
                    // filter.
                    if(props.Thresholds.FilterDO == null)
                        props.Thresholds.FilterDO = ParameterDO;
                   
                    props.UpdateProperties(null);
                }
            }

            /// <summary>
            /// Grid changes are applied in one of two ways, depending on whether the band type
            /// field changed.
            /// </summary>
            public override void ApplyProperties()
            {
                PPESignalCalcParameterProperties props = propertyGrid.SelectedObject as PPESignalCalcParameterProperties;
                if(props != null)
                {
                    // Undefined for a calculated parameter, matching the -1 the grid shows for it.
                    BandTypes oldBandType = BandTypes.Undefined;
                    if(BandDO != null && BandDO.Properties != null)
                    {
                        oldBandType = BandDO.Properties.BandType;
                    }
                    
                    // For example, a calculated Peak switched to Absolute gives oldBandType
                    // Undefined and bandType Absolute, and GetDefaultProperties(Absolute) then
                    // looks up the Absolute entry among the Peak in-band defaults. Switching back
                    // to -1 fetches PeakDefaultProperties.
                    BandTypes bandType = (BandTypes)props.FreqBand.Type.Value;
                    PEParameterDO newPropertiesDO = ParameterDO;
                    // Changing the band type replaces the data with a fresh default for the new
                    // type. Only name, order number and value type carry over, and other edits in
                    // the grid are discarded. The grid is then refilled from the new data.
                    if(bandType != oldBandType)
                    {
                        // The default passes through Cloner.Clone before use, and its thresholds
                        // are corrected the same way as those of a newly created parameter.
                        newPropertiesDO = Cloner.Clone<PEParameterDO>(GetDefaultProperties(bandType));
                        DataHelper.CorrectDefaultThresholdsValues(newPropertiesDO);
                        if((ParamProps != null) && (newPropertiesDO != null) && (newPropertiesDO.ParamProps != null))
                        {
                            newPropertiesDO.ParamProps.Name = ParamProps.Name;
                            newPropertiesDO.ParamProps.OrderNumer = ParamProps.OrderNumer;
                            newPropertiesDO.ParamProps.ParameterValueType = ParamProps.ParameterValueType;
                            PEBandDO newBandDO = newPropertiesDO as PEBandDO;
                            if(newBandDO != null && newBandDO.Properties != null)
                            {
                                // The chosen band type is written over the band type the default
                                // carried.
                                newBandDO.Properties.BandType = bandType;
                            }
                        }
                        ParameterDO = newPropertiesDO;
                        // The same grid object is refilled, so it now shows the replacement's
                        // values.
                        UpdateProperties(props);
                        propertyGrid.Refresh();
                    }
                    else
                    {
                        // When the band type did not change, the edits go into the existing object
                        // in place.
                        if(newPropertiesDO != null && newPropertiesDO.ParamProps != null)
                        {
                            newPropertiesDO.ParamProps.Name = props.DescName.Value;
                            newPropertiesDO.ParamProps.UnitType = (UnitTypes)props.UnitType.Value;
                            newPropertiesDO.ParamProps.IsCalculated = props.IsCalculated.Value;
                            props.Thresholds.SetValuesTo(newPropertiesDO);
                        }

                        PEBandDO newBandDO = newPropertiesDO as PEBandDO;
                        if(newBandDO != null && newBandDO.Properties != null)
                        {
                            newBandDO.Properties.BandType = (BandTypes)props.FreqBand.Type.Value;
                            newBandDO.RotationNumber = props.FreqBand.Rotation.Value;
                            if(newBandDO.Properties is RelBandProperties)
                                (newBandDO.Properties as RelBandProperties).Multiplier = props.FreqBand.Koef.Value;
                            newBandDO.Properties.LowBandRange = props.FreqBand.LowFrequency.Value;
                            newBandDO.Properties.HighBandRange = props.FreqBand.HighFrequency.Value;
                        }
                        ParameterDO = newPropertiesDO;
                    }
                }
            }

            /// <summary>
            /// Takes one snapshot of whichever object the node holds.
            /// </summary>
            public override List<object> GetSelfDataObjects()
            {
                List<object> res = new List<object>();
                if(CalcParameterDO != null)
                    res.Add(Cloner.CloneBinary(CalcParameterDO));
                if(BandDO != null)
                    res.Add(Cloner.CloneBinary(BandDO));
                return res;
            }
            public override void SetSelfDataObjects(List<object> data)
            {
                if(data != null && data.Count > 0)
                    ParameterDO = data[0] as PEParameterDO;
            }
        }

        private class FormulaTreeNode : SignalParameterTreeNode
        {
            private PEMonitoringFormulaDO m_FormulaDo;

            public FormulaTreeNode(PropertyGrid propertyGrid, CommonData commonData)
                : base(propertyGrid, commonData)
            {
            }

            public PEMonitoringFormulaDO FormulaDO
            {
                get { return m_FormulaDo; }
                set
                {
                    m_FormulaDo = value;
                    Update();
                }
            }

            public override object ExternalDataObject
            {
                get { return FormulaDO; }
            }

            public override object ClipboardDataObject
            {
                set
                {
                    base.ClipboardDataObject = value;
                    DataHelper.ResetIdentifiers(FormulaDO);
                }
            }

            public override List<PEParamRegionDO> ParamRegionProps
            {
                get
                {
                    if (FormulaDO != null)
                        return FormulaDO.ParamRegions;
                    return null;
                }
            }

            public override ParameterProperties ParamProps
            {
                get
                {
                    if (FormulaDO != null)
                        return FormulaDO.Properties;
                    return null;
                }
            }    
		

            protected override int GetImageIndex()
            {
                return (int)PointParameterEditor.ImageIndex.MonitoringFormula;
            }

            public override void ShowProperties()
            {
                PPEFormulaParameterProperties props = null;
                if(FormulaDO != null && FormulaDO.Properties != null)
                {
                    PPEParametersPropertiesInfoDO propertiesInfoDO = new PPEParametersPropertiesInfoDO();
                    FillParametersPropertiesInfoDO(propertiesInfoDO);
                    // The used names are filled in a second time here.
                    // FillParametersPropertiesInfoDO has already set the same list.
                    propertiesInfoDO.UsedDescNames = GetParametersNames(CommonData, this);

                    PEParamSignalBoundsAndDefaultsDO defaultDO = GetDefaultDO();
                    if(defaultDO != null)
                        propertiesInfoDO.Units = DataHelper.GetFilterObject(defaultDO.FormulaUnits);
                    props = new PPEFormulaParameterProperties(propertiesInfoDO);
                    // For formulas GetDefaultProperties ignores the inBand flag, so this gives the
                    // group's formula default.
                    props.Thresholds.FilterDO = GetDefaultProperties(false);

                    props.Text.EditFormulaEvent = CommonData.EditFormulaEvent;
                    // The formula editor is told which signal the formula belongs to. Other groups
                    // leave its signal type unset.
                    TreeNodesGroup group = GetNodeGroup();
                    switch(group)
                    {
                        case TreeNodesGroup.ByWave:
                            props.Text.SignalType = SignalTypes.Cpb;
                            break;
                        case TreeNodesGroup.ByEnvelope:
                            props.Text.SignalType = SignalTypes.Env;
                            break;
                    }
                }
                UpdateProperties(props);
                propertyGrid.SelectedObject = props;
            }

            public override void UpdateProperties(object propertyObject)
            {
                PPEFormulaParameterProperties props = propertyObject as PPEFormulaParameterProperties;
                if(props != null && FormulaDO != null && FormulaDO.Properties != null)
                {
                    props.DescName.Value = FormulaDO.Properties.Name;
                    props.UnitType.Value = (int)FormulaDO.Properties.UnitType;
                    props.Text.Value = FormulaDO.Properties.Formula;

                    props.Thresholds.SetValuesFrom(FormulaDO);

                    props.UpdateProperties(null);
                }
            }

            /// <summary>
            /// Copies the name, unit, formula text and thresholds back, then redraws.
            /// </summary>
            public override void ApplyProperties()
            {
                PPEFormulaParameterProperties props = propertyGrid.SelectedObject as PPEFormulaParameterProperties;
                if(props != null && FormulaDO != null && FormulaDO.Properties != null)
                {
                    FormulaDO.Properties.Name = props.DescName.Value;
                    FormulaDO.Properties.UnitType = (UnitTypes)props.UnitType.Value;
                    FormulaDO.Properties.Formula = props.Text.Value;

                    props.Thresholds.SetValuesTo(FormulaDO);
                }
                Update();
            }

            public override List<object> GetSelfDataObjects()
            {
                List<object> res = new List<object>();
                res.Add(Cloner.CloneBinary(FormulaDO));
                return res;
            }
            public override void SetSelfDataObjects(List<object> data)
            {
                if(data != null && data.Count > 0)
                    FormulaDO = data[0] as PEMonitoringFormulaDO;
            }
        }

        /// <summary>
        /// Base for bands under a spectrum group. The unit of a band always follows the unit of its
        /// spectrum.
        /// </summary>
        private abstract class SpectrumParameterTreeNode : ParameterTreeNode
        {
            public SpectrumParameterTreeNode(PropertyGrid propertyGrid, CommonData commonData)
                : base(propertyGrid, commonData)
            {
            }

            /// <summary>
            /// Returns the spectrum properties of the node's own group, which bands use as the
            /// source of their unit.
            /// </summary>
            public ParameterProperties GetSpectrumProperties()
            {
                TreeNodesGroup group = GetNodeGroup();
                if(group == TreeNodesGroup.BySpectrum && CommonData.SpectrumTreeNode != null)
                {
                    return CommonData.SpectrumTreeNode.SpectrumPropertiesDO;
                }
                if(group == TreeNodesGroup.ByEnvelopeSpectrum && CommonData.EnvelopeSpectrumTreeNode != null)
                {
                    return CommonData.EnvelopeSpectrumTreeNode.SpectrumPropertiesDO;
                }
                return null;
            }

            public PEParamSpectrumBoundsAndDefaultsDO GetDefaultDO()
            {
                return GetDefaultDO(CommonData, GetNodeGroup());
            }
            /// <summary>
            /// Only the spectrum groups have band defaults, and the signal groups give null.
            /// </summary>
            public static PEParamSpectrumBoundsAndDefaultsDO GetDefaultDO(CommonData comData, TreeNodesGroup group)
            {
                if(comData.BoundsAndDefaults != null)
                {
                    if(group == TreeNodesGroup.BySpectrum)
                        return comData.BoundsAndDefaults.SpectrumBD;
                    if(group == TreeNodesGroup.ByEnvelopeSpectrum)
                        return comData.BoundsAndDefaults.EnvelopeSpectrumBD;
                }
                return null;
            }
            public PEBandDO GetDefaultPropertiesDO()
            {
                BandProperties bandProperties = ParamProps as BandProperties;
                if(bandProperties != null)
                    return GetDefaultPropertiesDO(CommonData, GetNodeGroup(), bandProperties.BandType);
                return null;
            }
            /// <summary>
            /// For example, RelativeHz in the spectrum group gives RelHzBandDefaultProperties from
            /// SpectrumBD. A band type with no case gives null.
            /// </summary>
            public static PEBandDO GetDefaultPropertiesDO(CommonData comData, TreeNodesGroup group, BandTypes bandType)
            {
                PEParamSpectrumBoundsAndDefaultsDO defaultDO = GetDefaultDO(comData, group);
                if(defaultDO != null)
                {
                    switch(bandType)
                    {
                        case BandTypes.Absolute:
                            return defaultDO.AbsBandDefaultProperties;
                        case BandTypes.RelativeHz:
                            return defaultDO.RelHzBandDefaultProperties;
                        case BandTypes.RelativeOrderPercent:
                            return defaultDO.RelPercentBandDefaultProperties;
                        case BandTypes.Remainder:
                            return defaultDO.RemainderBandDefaultProperties;
                    }
                }
                return null;
            }
        }

        private class SpectrumBandTreeNode : SpectrumParameterTreeNode
        {
            private PEBandDO m_BandDO;
            /// <summary>
            /// Remainder bands only: the IDs of relative sibling bands the remainder excludes. The
            /// data object stores the opposite, the order numbers of included relative bands.
            /// </summary>
            private List<int> m_ExcludedBands;

            public SpectrumBandTreeNode(PropertyGrid propertyGrid, CommonData commonData)
                : base(propertyGrid, commonData)
            {
            }

            protected override int GetImageIndex()
            {
                return (int)PointParameterEditor.ImageIndex.CalcParameter;
            }

            /// <summary>
            /// The caption uses the spectrum's unit, not the band's own, and adds a Hz or percent
            /// mark for relative bands.
            /// </summary>
            protected override string GetText()
            {
                string res = "";
                if(BandDO != null && BandDO.Properties != null)
                {
                    string unitTypeStr = "";
                    ParameterProperties specrumProps = GetSpectrumProperties();
                    if(specrumProps != null)
                        unitTypeStr = DataHelper.GetShortNameFromDictionary(CommonData.UnitsDictionary,
                            (int)specrumProps.UnitType);

                    string threshold = GetThrsList(BandDO.ParamRegions);
                    string bandTypeStr = "";
                    // Absolute and remainder bands get no mark.
                    switch(BandDO.Properties.BandType)
                    {
                        case BandTypes.RelativeHz:
                            bandTypeStr = ", " + DataHelper.GetFromDictionary(CommonData.UnitsDictionary, (int)UnitTypes.Hertz).Abbrev;
                            break;
                        case BandTypes.RelativeOrderPercent:
                            bandTypeStr = ", " + DataHelper.GetFromDictionary(CommonData.UnitsDictionary, (int)UnitTypes.Percent).Abbrev;
                            break;
                    }
                    // A band with phase data uses the relative band phase caption format.
                    if(BandDO.Phase != null)
                    {
                        string phaseThreshold = GetThrsList(BandDO.Phase.ParamRegions);
                        res = string.Format(
                            ResourceLoaderStr.GetString("SpectrumRelBandPhaseCaptionFormat"),
                            BandDO.Properties.Name, unitTypeStr,
                            DataHelper.GetValueTypeString(BandDO.Properties.ParameterValueType),
                            bandTypeStr, threshold);
                    }
                    else
                    {
                        res = string.Format(
                            ResourceLoaderStr.GetString("SpectrumBandCaptionFormat"),
                            BandDO.Properties.Name, unitTypeStr,
                            DataHelper.GetValueTypeString(BandDO.Properties.ParameterValueType),
                            bandTypeStr, threshold);
                    }
                }
                return res;
            }

            protected override System.Drawing.Font GetFont()
            {
                if(BandDO != null && BandDO.Properties != null)
                {
                    if(!BandDO.Properties.IsCalculated)
                        return HighlightedFont;
                    else
                        return RegularFont;
                }
                return base.GetFont();
            }

            public PEBandDO BandDO
            {
                get { return m_BandDO; }
                set
                {
                    m_BandDO = value;
                    Update();
                }
            }

            public override ParameterProperties ParamProps
            {
                get
                {
                    if(BandDO != null)
                        return BandDO.Properties;
                    return null;
                }
            }

            public override List<PEParamRegionDO> ParamRegionProps
            {
                get
                {
                    if(BandDO != null)
                        return BandDO.ParamRegions;
                    return null;
                }
            }

            /// <summary>
            /// Reading this rebuilds the remainder's included list: the order numbers of relative
            /// sibling bands not in ExcludedBands. GetData sets order numbers first, so the numbers
            /// match what is returned. Every read also copies the spectrum unit onto the band.
            /// </summary>
            public override object ExternalDataObject
            {
                get
                {
                    if(BandDO != null)
                    {
                        // Reset on every read, so only a remainder band carries a list in the
                        // returned data.
                        BandDO.RelBandOrderNumbers = null;
                        if(BandDO.Properties != null && BandDO.Properties.BandType == BandTypes.Remainder)
                        {
                            BandDO.RelBandOrderNumbers = new List<int>();
                            if(Parent != null)
                            {
                                foreach(ExtTreeNode node in Parent.Nodes)
                                {
                                    SpectrumBandTreeNode pointNode = node as SpectrumBandTreeNode;
                                    if(pointNode != null && pointNode.BandDO != null &&
                                        pointNode.BandDO.Properties != null &&
                                        DataHelper.BandTypeIsRelative(pointNode.BandDO.Properties.BandType))
                                    {
                                        // For example, relative siblings numbered 2, 3 and 4, with
                                        // the ID of the band numbered 3 in ExcludedBands, give [2,
                                        // 4]. A null ExcludedBands includes them all.
                                        if(ExcludedBands == null || !ExcludedBands.Contains(pointNode.ID))
                                        {
                                            BandDO.RelBandOrderNumbers.Add(pointNode.BandDO.Properties.OrderNumer);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The unit copy runs for every band type, not only for remainder bands.
                    ParameterProperties spectrumProps = GetSpectrumProperties();
                    if(spectrumProps != null && BandDO.Properties != null)
                    {
                        BandDO.Properties.UnitType = spectrumProps.UnitType;
                    }

                    return BandDO;
                }
            }

            public override object ClipboardDataObject
            {
                set
                {
                    base.ClipboardDataObject = value;
                    DataHelper.ResetIdentifiers(BandDO);
                }
            }

            /// <summary>
            /// The reverse of ExternalDataObject: relative siblings whose order number is missing
            /// from RelBandOrderNumbers become excluded IDs. This has to run after all siblings are
            /// in the tree.
            /// </summary>
            public override void AfterSetExternalDataObject()
            {
                base.AfterSetExternalDataObject();
                m_ExcludedBands = null;
                if(BandDO != null && BandDO.Properties != null && BandDO.Properties.BandType == BandTypes.Remainder)
                {
                    m_ExcludedBands = new List<int>();
                    if(Parent != null)
                    {
                        foreach(ExtTreeNode node in Parent.Nodes)
                        {
                            SpectrumBandTreeNode pointNode = node as SpectrumBandTreeNode;
                            if(pointNode != null && pointNode.BandDO != null &&
                                pointNode.BandDO.Properties != null &&
                                DataHelper.BandTypeIsRelative(pointNode.BandDO.Properties.BandType))
                            {
                                // For example, stored numbers [2, 4] against relative siblings
                                // numbered 2, 3 and 4 exclude only the ID of the band numbered 3.
                                // A null list excludes them all.
                                if(BandDO.RelBandOrderNumbers == null ||
                                    !BandDO.RelBandOrderNumbers.Contains(pointNode.BandDO.Properties.OrderNumer))
                                {
                                    m_ExcludedBands.Add(pointNode.ID);
                                }
                            }
                        }
                    }
                }
            }

            public List<int> ExcludedBands
            {
                get { return m_ExcludedBands; }
                set { m_ExcludedBands = value; }
            }
            
            /// <summary>
            /// Returns the first remainder band among the siblings. The create command allows only
            /// one.
            /// </summary>
            public SpectrumBandTreeNode GetRemainderBandTreeNode()
            {
                if(Parent != null)
                {
                    foreach(ExtTreeNode node in Parent.Nodes)
                    {
                        SpectrumBandTreeNode pointNode = node as SpectrumBandTreeNode;
                        if(pointNode != null && pointNode.BandDO != null &&
                            pointNode.BandDO.Properties != null &&
                            pointNode.BandDO.Properties.BandType == BandTypes.Remainder)
                        {
                            return pointNode;
                        }
                    }
                }
                return null;
            }
            /// <summary>
            /// Makes one entry per relative sibling in tree order, holding the node ID and the band
            /// name. The list feeds the remainder's excluded-band choice in the grid.
            /// </summary>
            public List<PPEPropertyExcludedBands.BandInfo> GetRelativeBandsInfo()
            {
                List<PPEPropertyExcludedBands.BandInfo> res = new List<PPEPropertyExcludedBands.BandInfo>();
                if(Parent != null)
                {
                    foreach(ExtTreeNode node in Parent.Nodes)
                    {
                        SpectrumBandTreeNode pointNode = node as SpectrumBandTreeNode;
                        if(pointNode != null && pointNode.BandDO != null &&
                            pointNode.BandDO.Properties != null &&
                            DataHelper.BandTypeIsRelative(pointNode.BandDO.Properties.BandType))
                        {
                            PPEPropertyExcludedBands.BandInfo bandInfo = new PPEPropertyExcludedBands.BandInfo();
                            // The entry is added before it is filled, and it is the same object
                            // either way.
                            res.Add(bandInfo);
                            bandInfo.ID = pointNode.ID;
                            bandInfo.Name = pointNode.BandDO.Properties.Name;
                        }
                    }
                }
                return res;
            }

            /// <summary>
            /// Non-relative bands can always be removed. A relative band can be removed only when
            /// there is no remainder band or the remainder already excludes it; otherwise a warning
            /// is shown.
            /// </summary>
            public override bool CheckRemove()
            {
                if(BandDO == null || BandDO.Properties == null || !DataHelper.BandTypeIsRelative(BandDO.Properties.BandType))
                    return true;
                SpectrumBandTreeNode remainderBandTreeNode = GetRemainderBandTreeNode();
                if(remainderBandTreeNode == null)
                    return true;
                // A relative band that the remainder already excludes no longer counts toward it,
                // so it can be removed.
                if(remainderBandTreeNode.ExcludedBands != null && remainderBandTreeNode.ExcludedBands.Contains(this.ID))
                    return true;
                MessageBox.Show(ResourceLoaderStr.GetString("RelativeBandDeleteError"),
                    ResourceLoaderStr.GetString("WarningUserErrCaption"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            /// <summary>
            /// Before an undo or redo removes this relative band, the remainder's excluded list is
            /// saved here and this band's ID is dropped from it. AfterUndoRedoInsert puts the saved
            /// list back.
            /// </summary>
            public override void BeforeUndoRedoRemove()
            {
                // On a relative band this field is where the remainder's list is kept until
                // AfterUndoRedoInsert.
                m_ExcludedBands = null;
                if(BandDO != null && BandDO.Properties != null && DataHelper.BandTypeIsRelative(BandDO.Properties.BandType))
                {
                    SpectrumBandTreeNode remainderBandTreeNode = GetRemainderBandTreeNode();
                    if(remainderBandTreeNode != null)
                    {
                        // Cloner.Copy takes the list before this band's ID is removed from the
                        // remainder's own list.
                        m_ExcludedBands = Cloner.Copy(remainderBandTreeNode.ExcludedBands);
                        if(remainderBandTreeNode.ExcludedBands != null)
                            remainderBandTreeNode.ExcludedBands.Remove(this.ID);
                    }
                }
            }

            public override void AfterUndoRedoInsert()
            {
                // The saved list is restored only for a relative band with a remainder present,
                // and it is cleared afterwards in every case.
                if(BandDO != null && BandDO.Properties != null && ExcludedBands != null && DataHelper.BandTypeIsRelative(BandDO.Properties.BandType))
                {
                    SpectrumBandTreeNode remainderBandTreeNode = GetRemainderBandTreeNode();
                    if(remainderBandTreeNode != null)
                    {
                        remainderBandTreeNode.ExcludedBands = ExcludedBands;
                    }
                }
                m_ExcludedBands = null;
            }

            /// <summary>
            /// Builds one of three property objects, chosen by band type. Other band types leave
            /// the grid empty.
            /// </summary>
            public override void ShowProperties()
            {
                BasePropertyObject boundObject = null;
                if(BandDO != null && BandDO.Properties != null && CommonData.BoundsAndDefaults != null)
                {
                    PPEParametersPropertiesInfoDO propertiesInfoDO = new PPEParametersPropertiesInfoDO();
                    FillParametersPropertiesInfoDO(propertiesInfoDO);
                    // Offers the full band type table, unlike the envelope band's narrower table.
                    propertiesInfoDO.BandTypesDic = DataHelper.GetBandTypesDictionaty();

                    PEParamSpectrumBoundsAndDefaultsDO defaultDO = GetDefaultDO();
                    if(defaultDO != null)
                        propertiesInfoDO.Units = DataHelper.GetFilterObject(defaultDO.Units);

                    switch(BandDO.Properties.BandType)
                    {
                        case BandTypes.Absolute:
                            PPEAbsBandParameterProperties absBandProps = new PPEAbsBandParameterProperties(propertiesInfoDO);
                            absBandProps.Thresholds.FilterDO = GetDefaultPropertiesDO();
                            boundObject = absBandProps;
                            break;
                        case BandTypes.RelativeHz:
                        case BandTypes.RelativeOrderPercent:
                            // A relative band type without RelBandProperties gets no property
                            // object.
                            if(BandDO.Properties is RelBandProperties)
                            {
                                PPERelBandParameterProperties relBandProps = new PPERelBandParameterProperties(propertiesInfoDO);
                                PEBandDO defBandDO = GetDefaultPropertiesDO();
                                relBandProps.ThresholdsRMS.FilterDO = defBandDO;
                                boundObject = relBandProps;
                            }
                            break;
                        case BandTypes.Remainder:
                            PPERemBandParameterProperties remBandProps = new PPERemBandParameterProperties(propertiesInfoDO);
                            // The remainder's grid lists every relative sibling as a possible
                            // exclusion.
                            remBandProps.ExcludedBands.Dictionary = GetRelativeBandsInfo();
                            remBandProps.Thresholds.FilterDO = GetDefaultPropertiesDO();
                            boundObject = remBandProps;
                            break;
                    }
                }
                UpdateProperties(boundObject);
                propertyGrid.SelectedObject = boundObject;
            }

            public override void UpdateProperties(object propertyObject)
            {
                if(BandDO != null && BandDO.Properties != null)
                {
                    // The unit shown comes from the spectrum, so all bands in a group show the
                    // same unit.
                    ParameterProperties specrumProps = GetSpectrumProperties();
                    switch(BandDO.Properties.BandType)
                    {
                        case BandTypes.Absolute:
                            PPEAbsBandParameterProperties absBandProps = propertyObject as PPEAbsBandParameterProperties;
                            if(absBandProps != null)
                            {
                                absBandProps.DescName.Value = BandDO.Properties.Name;
                                absBandProps.Type.Value = (int)BandDO.Properties.BandType;
                                if(specrumProps != null)
                                    absBandProps.UnitType.Value = (int)specrumProps.UnitType;
                                absBandProps.IsCalculated.Value = BandDO.Properties.IsCalculated;
                                absBandProps.LowFrequency.Value = BandDO.Properties.LowBandRange;
                                absBandProps.HighFrequency.Value = BandDO.Properties.HighBandRange;

                                absBandProps.Thresholds.SetValuesFrom(BandDO);
                            }
                            break;
                        case BandTypes.RelativeHz:
                        case BandTypes.RelativeOrderPercent:
                            PPERelBandParameterProperties relBandProps = propertyObject as PPERelBandParameterProperties;
                            RelBandProperties relBand = BandDO.Properties as RelBandProperties;
                            if(relBandProps != null && relBand != null)
                            {
                                relBandProps.DescName.Value = relBand.Name;
                                relBandProps.Type.Value = (int)relBand.BandType;
                                if(specrumProps != null)
                                    relBandProps.UnitType.Value = (int)specrumProps.UnitType;
                                relBandProps.IsCalculated.Value = relBand.IsCalculated;
                                relBandProps.Rotation.Value = BandDO.RotationNumber;
                                relBandProps.Koef.Value = relBand.Multiplier;
                                relBandProps.LowFrequency.Value = relBand.LowBandRange;
                                relBandProps.HighFrequency.Value = relBand.HighBandRange;

                                relBandProps.ThresholdsRMS.SetValuesFrom(BandDO);
                            }
                            break;
                        case BandTypes.Remainder:
                            PPERemBandParameterProperties remBandProps = propertyObject as PPERemBandParameterProperties;
                            if(remBandProps != null)
                            {
                                remBandProps.DescName.Value = BandDO.Properties.Name;
                                remBandProps.Type.Value = (int)BandDO.Properties.BandType;
                                if(specrumProps != null)
                                    remBandProps.UnitType.Value = (int)specrumProps.UnitType;
                                remBandProps.IsCalculated.Value = BandDO.Properties.IsCalculated;
                                remBandProps.LowFrequency.Value = BandDO.Properties.LowBandRange;
                                remBandProps.HighFrequency.Value = BandDO.Properties.HighBandRange;
                                remBandProps.ExcludedBands.Value = this.ExcludedBands;

                                remBandProps.Thresholds.SetValuesFrom(BandDO);
                            }
                            break;
                    }
                    BasePropertyObject boundObject = propertyObject as BasePropertyObject;
                    if(boundObject != null)
                        boundObject.UpdateProperties(null);
                }
            }

            public override void ApplyProperties()
            {
                if(BandDO != null && BandDO.Properties != null)
                {
                    ParameterProperties specrumProps = GetSpectrumProperties();
                    switch(BandDO.Properties.BandType)
                    {
                        case BandTypes.Absolute:
                            PPEAbsBandParameterProperties absBandProps = propertyGrid.SelectedObject as PPEAbsBandParameterProperties;
                            if(absBandProps != null)
                            {
                                BandDO.Properties.Name = absBandProps.DescName.Value;
                                BandDO.Properties.BandType = (BandTypes)absBandProps.Type.Value;
                                // The unit edit goes to the shared spectrum properties, not to the
                                // band, so every band in the group changes unit.
                                if(specrumProps != null)
                                    specrumProps.UnitType = (UnitTypes)absBandProps.UnitType.Value;
                                BandDO.Properties.IsCalculated = absBandProps.IsCalculated.Value;
                                BandDO.Properties.LowBandRange = absBandProps.LowFrequency.Value;
                                BandDO.Properties.HighBandRange = absBandProps.HighFrequency.Value;

                                absBandProps.Thresholds.SetValuesTo(BandDO);
                            }
                            break;
                        case BandTypes.RelativeHz:
                        case BandTypes.RelativeOrderPercent:
                            PPERelBandParameterProperties relBandProps = propertyGrid.SelectedObject as PPERelBandParameterProperties;
                            RelBandProperties relBand = BandDO.Properties as RelBandProperties;
                            if(relBandProps != null && relBand != null)
                            {
                                relBand.Name = relBandProps.DescName.Value;
                                relBand.BandType = (BandTypes)relBandProps.Type.Value;
                                if(specrumProps != null)
                                    specrumProps.UnitType = (UnitTypes)relBandProps.UnitType.Value;
                                relBand.IsCalculated = relBandProps.IsCalculated.Value;

                                BandDO.RotationNumber = relBandProps.Rotation.Value;
                                relBand.Multiplier = relBandProps.Koef.Value;

                                relBand.LowBandRange = relBandProps.LowFrequency.Value;
                                relBand.HighBandRange = relBandProps.HighFrequency.Value;

                                // Phase data is removed whenever a relative band is edited.
                                BandDO.Phase = null;
                                relBandProps.ThresholdsRMS.SetValuesTo(BandDO);
                            }
                            break;
                        case BandTypes.Remainder:
                            PPERemBandParameterProperties remBandProps = propertyGrid.SelectedObject as PPERemBandParameterProperties;
                            if(remBandProps != null)
                            {
                                BandDO.Properties.Name = remBandProps.DescName.Value;
                                BandDO.Properties.BandType = (BandTypes)remBandProps.Type.Value;
                                if(specrumProps != null)
                                    specrumProps.UnitType = (UnitTypes)remBandProps.UnitType.Value;
                                BandDO.Properties.IsCalculated = remBandProps.IsCalculated.Value;
                                BandDO.Properties.LowBandRange = remBandProps.LowFrequency.Value;
                                BandDO.Properties.HighBandRange = remBandProps.HighFrequency.Value;

                                // The grid's excluded list replaces this node's list, and
                                // ExternalDataObject turns it into order numbers on the next read.
                                this.ExcludedBands = remBandProps.ExcludedBands.Value;
                                remBandProps.Thresholds.SetValuesTo(BandDO);
                            }
                            break;
                    }
                }
                // Update(true) on the parent redraws the siblings as well, since a unit change
                // applies to all of them.
                Parent.Update(true);
            }

            public override List<object> GetSelfDataObjects()
            {
                List<object> res = new List<object>();
                res.Add(Cloner.CloneBinary(BandDO));
                // The order is fixed: the band first, then the excluded IDs. SetSelfDataObjects
                // takes items from the front and removes them, so the order must match.
                res.Add(Cloner.Copy(ExcludedBands));
                return res;
            }
            public override void SetSelfDataObjects(List<object> data)
            {
                if(data != null && data.Count > 0)
                {
                    BandDO = data[0] as PEBandDO;
                    data.RemoveAt(0);
                }
                if(data != null && data.Count > 0)
                {
                    ExcludedBands = data[0] as List<int>;
                    data.RemoveAt(0);
                }
            }

            public override List<object> UndoRedoData
            {
                get
                {
                    // The spectrum unit is added after the node's own data. The setter relies on
                    // SetDataObjects removing the entries it used, so the unit is left at index 0.
                    List<object> tmp = GetDataObjects();
                    ParameterProperties specrumProps = GetSpectrumProperties();
                    if(specrumProps != null)
                        tmp.Add(specrumProps.UnitType);

                    return tmp;
                }
                set
                {
                    SetDataObjects(value);
                    if(value != null && value.Count > 0)
                    {
                        ParameterProperties specrumProps = GetSpectrumProperties();
                        if(specrumProps != null)
                        {
                            // Restoring the unit changes the shared spectrum, so every sibling is
                            // refreshed.
                            specrumProps.UnitType = (UnitTypes)value[0];
                            value.RemoveAt(0);

                            Parent.Update(true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A band under the envelope spectrum group. Only relative band types are handled; other
        /// types show nothing in the grid.
        /// </summary>
        private class EnvelopeSpectrumBandTreeNode : SpectrumParameterTreeNode
        {
            private PEBandDO m_BandDO;

            public EnvelopeSpectrumBandTreeNode(PropertyGrid propertyGrid, CommonData commonData)
                : base(propertyGrid, commonData)
            {
            }

            public PEBandDO BandDO
            {
                get { return m_BandDO; }
                set
                {
                    m_BandDO = value;
                    Update();
                }
            }

            public override object ExternalDataObject
            {
                get
                {
                    // Every read copies the spectrum unit onto the band, so saved data always
                    // carries the current spectrum unit.
                    ParameterProperties specrumProps = GetSpectrumProperties();
                    if(specrumProps != null && BandDO.Properties != null)
                    {
                        BandDO.Properties.UnitType = specrumProps.UnitType;
                    }

                    return BandDO;
                }
            }

            public override object ClipboardDataObject
            {
                set
                {
                    base.ClipboardDataObject = value;
                    DataHelper.ResetIdentifiers(BandDO);
                }
            }

            public override ParameterProperties ParamProps
            {
                get
                {
                    if(BandDO != null)
                        return BandDO.Properties;
                    return null;
                }
            }

            public override List<PEParamRegionDO> ParamRegionProps
            {
                get
                {
                    if(BandDO != null)
                        return BandDO.ParamRegions;
                    return null;
                }
            }

            protected override int GetImageIndex()
            {
                return (int)PointParameterEditor.ImageIndex.CalcParameter;
            }

            /// <summary>
            /// Uses the same caption scheme as spectrum bands, without the phase variant.
            /// </summary>
            protected override string GetText()
            {
                string res = "";
                if(BandDO != null && BandDO.Properties != null)
                {
                    string unitTypeStr = "";
                    ParameterProperties specrumProps = GetSpectrumProperties();
                    if(specrumProps != null)
                        unitTypeStr = DataHelper.GetShortNameFromDictionary(CommonData.UnitsDictionary,
                            (int)specrumProps.UnitType);

                    string bandTypeStr = "";
                    switch(BandDO.Properties.BandType)
                    {
                        case BandTypes.RelativeHz:
                            bandTypeStr = ", " + DataHelper.GetFromDictionary(CommonData.UnitsDictionary, (int)UnitTypes.Hertz).Abbrev;
                            break;
                        case BandTypes.RelativeOrderPercent:
                            bandTypeStr = ", " + DataHelper.GetFromDictionary(CommonData.UnitsDictionary, (int)UnitTypes.Percent).Abbrev;
                            break;
                    }
                    string threshold = GetThrsList(BandDO.ParamRegions);
                    res = string.Format(
                        ResourceLoaderStr.GetString("SpectrumBandCaptionFormat"),
                        BandDO.Properties.Name, unitTypeStr,
                        DataHelper.GetValueTypeString(BandDO.Properties.ParameterValueType),
                        bandTypeStr, threshold);
                }
                return res;
            }

            protected override System.Drawing.Font GetFont()
            {
                if(BandDO != null && BandDO.Properties != null)
                {
                    if(!BandDO.Properties.IsCalculated)
                        return HighlightedFont;
                    else
                        return RegularFont;
                }
                return base.GetFont();
            }

            /// <summary>
            /// The grid object is built whenever the band, its properties and the bounds exist.
            /// UpdateProperties fills it only for RelBandProperties.
            /// </summary>
            public override void ShowProperties()
            {
                PPEKMBandParameterProperties boundObject = null;
                if(BandDO != null && BandDO.Properties != null && CommonData.BoundsAndDefaults != null)
                {
                    PPEParametersPropertiesInfoDO propertiesInfoDO = new PPEParametersPropertiesInfoDO();
                    FillParametersPropertiesInfoDO(propertiesInfoDO);
                    // Offers a narrower band type table than the spectrum band's.
                    propertiesInfoDO.BandTypesDic = DataHelper.GetKMBandTypesDictionaty();

                    PEParamSpectrumBoundsAndDefaultsDO defaultDO = GetDefaultDO();
                    if(defaultDO != null)
                        propertiesInfoDO.Units = DataHelper.GetFilterObject(defaultDO.Units);

                    boundObject = new PPEKMBandParameterProperties(propertiesInfoDO);
                    boundObject.Thresholds.FilterDO = GetDefaultPropertiesDO();
                }
                UpdateProperties(boundObject);
                propertyGrid.SelectedObject = boundObject;
            }

            public override void UpdateProperties(object propertyObject)
            {
                if(BandDO != null && BandDO.Properties != null)
                {
                    PPEKMBandParameterProperties boundObject = propertyObject as PPEKMBandParameterProperties;
                    if(boundObject != null && BandDO.Properties != null)
                    {
                        RelBandProperties relBand = BandDO.Properties as RelBandProperties;
                        ParameterProperties specrumProps = GetSpectrumProperties();
                        if(relBand != null)
                        {
                            boundObject.DescName.Value = relBand.Name;
                            boundObject.Type.Value = (int)relBand.BandType;
                            if(specrumProps != null)
                                boundObject.UnitType.Value = (int)specrumProps.UnitType;
                            boundObject.IsCalculated.Value = relBand.IsCalculated;
                            boundObject.Rotation.Value = BandDO.RotationNumber;
                            boundObject.Koef.Value = relBand.Multiplier;
                            boundObject.LowFrequency.Value = relBand.LowBandRange;
                            boundObject.HighFrequency.Value = relBand.HighBandRange;

                            boundObject.Thresholds.SetValuesFrom(BandDO);
                        }

                        boundObject.UpdateProperties(null);
                    }
                }
            }

            public override void ApplyProperties()
            {
                if(BandDO != null && BandDO.Properties != null)
                {
                    PPEKMBandParameterProperties boundObject = propertyGrid.SelectedObject as PPEKMBandParameterProperties;
                    if(boundObject != null && BandDO.Properties != null)
                    {
                        RelBandProperties relBand = BandDO.Properties as RelBandProperties;
                        ParameterProperties specrumProps = GetSpectrumProperties();
                        if(relBand != null)
                        {
                            relBand.Name = boundObject.DescName.Value;
                            // As with spectrum bands, the unit edit goes to the shared envelope
                            // spectrum properties.
                            relBand.BandType = (BandTypes)boundObject.Type.Value;
                            if(specrumProps != null)
                                specrumProps.UnitType = (UnitTypes)boundObject.UnitType.Value;
                            relBand.IsCalculated = boundObject.IsCalculated.Value;
                            BandDO.RotationNumber = boundObject.Rotation.Value;
                            relBand.Multiplier = boundObject.Koef.Value;
                            relBand.LowBandRange = boundObject.LowFrequency.Value;
                            relBand.HighBandRange = boundObject.HighFrequency.Value;

                            boundObject.Thresholds.SetValuesTo(BandDO);
                        }
                    }
                }
                Parent.Update(true);
            }

            public override List<object> GetSelfDataObjects()
            {
                List<object> res = new List<object>();
                res.Add(Cloner.CloneBinary(BandDO));
                return res;
            }
            /// <summary>
            /// Removes the entry it uses, so the UndoRedoData setter finds the unit at index 0.
            /// </summary>
            public override void SetSelfDataObjects(List<object> data)
            {
                if(data != null && data.Count > 0)
                {
                    BandDO = data[0] as PEBandDO;
                    data.RemoveAt(0);
                }
            }

            /// <summary>
            /// Holds a snapshot of the band followed by the spectrum unit, and the setter below
            /// restores them in the same order.
            /// </summary>
            public override List<object> UndoRedoData
            {
                get
                {
                    List<object> tmp = GetDataObjects();
                    ParameterProperties specrumProps = GetSpectrumProperties();
                    if(specrumProps != null)
                        tmp.Add(specrumProps.UnitType);
                    
                    return tmp;
                }
                set
                {
                    SetDataObjects(value);
                    if(value != null && value.Count > 0)
                    {
                        ParameterProperties specrumProps = GetSpectrumProperties();
                        if(specrumProps != null)
                        {
                            specrumProps.UnitType = (UnitTypes)value[0];
                            value.RemoveAt(0);

                            Parent.Update(true);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
