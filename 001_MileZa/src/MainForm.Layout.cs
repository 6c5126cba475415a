/*
 * Builds the whole MainForm window in code. InitializeComponent creates a tab control with four
 * pages and a ribbon, stacks the ribbon above the tabs in a two-row grid and sets that grid as the
 * window content. Each page builder creates its controls, stores them in the internal fields,
 * wires their events to the class's handlers, and arranges them with the shared helpers
 * CreateField and CreateEditColumn. The two order pages share one layout: a group box of label,
 * text box and button rows, a toolbar, and a grid of eight editable columns whose editing text
 * boxes report each change. Every control field stays null until InitializeComponent has run, so
 * code that reads the fields must run after it; the small classes at the end only carry string and
 * bool properties.
 */
using NPOI.SS.UserModel;
using NPOI.HSSF.UserModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Management;
using System.Data.OleDb;
using System.Windows.Forms;
using Microsoft.Win32;
using System.ServiceProcess;
using System.Windows.Threading;
using System.Windows.Controls.Ribbon;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using Binding = System.Windows.Data.Binding;
using Button = System.Windows.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using ComboBox = System.Windows.Controls.ComboBox;
using DataGrid = System.Windows.Controls.DataGrid;
using GroupBox = System.Windows.Controls.GroupBox;
using Label = System.Windows.Controls.Label;
using Orientation = System.Windows.Controls.Orientation;
using TabControl = System.Windows.Controls.TabControl;
using TextBox = System.Windows.Controls.TextBox;
using ToolBar = System.Windows.Controls.ToolBar;



namespace MileZa
{
    public partial class MainForm : Window
    {
        /// <summary>
        /// Holds the four pages and is assigned by InitializeComponent, so this and every other
        /// control field stays null until that method has run.
        /// </summary>
        internal TabControl tabControl;
        internal Label labelDaiBan;
        internal DataGrid dataGridDaiBan;

        /// <summary>
        /// Controls of the second tab, created by BuildRuKuPage; each text box that has a "..."
        /// button beside it gets that button's Click handler wired there.
        /// </summary>
        internal GroupBox groupBoxRuKuDan;
        internal Label labRKGYS;
        internal TextBox txtRKGYS;
        internal Button btnGHS;
        internal Label labRKLXR;
        internal TextBox txtRKLXR;
        internal Button btnRKLXR;
        internal Label labRKCK;
        internal Button btnRKCK;
        internal Label labRKJSR;
        internal TextBox txtRKJSR;
        internal Label labRKYF;
        internal TextBox txtRKYF;
        internal Label labRKFKZH;
        internal TextBox txtRKFKZH;
        internal Button btnRKFKZH;
        internal Label labRKZFFS;
        internal TextBox txtRKZFFS;
        internal Button btnRKZFFS;
        internal Label labRKBZ;
        internal TextBox txtRKBZ;
        internal Label labRuKuRiQi;
        internal TextBox txtRuKuRiQi;
        internal Label labDanJuBianHao;
        internal TextBox txtDanJuBianHao;
        /// <summary>
        /// Sits in the same row as txtRuKuRiQi; only its calendar open and close events are
        /// handled, and its date is not bound to the text box here.
        /// </summary>
        internal DatePicker datepicker;
        internal Label labshenhe;
        internal Label rukudayinfou;
        /// <summary>
        /// Declared apart from labRKCK and btnRKCK, but BuildRuKuPage lays out all three in one
        /// row.
        /// </summary>
        internal TextBox txtRKCK;
        /// <summary>
        /// Has AutoGenerateColumns turned off, so only the eight columns added by BuildRuKuPage
        /// appear.
        /// </summary>
        internal DataGrid dataGridRuKu;
        internal ToolBar toolBar;
        internal Button btnAddMingXi;
        internal Button btnShanChuMingXi;
        internal Button btnQingKongMingXi;
        internal Button btnChaXunKuCun;
        internal Button btnChaXunShangPinXiangQing;

        /// <summary>
        /// Controls of the third tab, built by BuildChuKuPage; they follow the second tab's fields,
        /// except that txtCKCK has no button beside it and there is no counterpart of txtRKFKZH.
        /// </summary>
        internal GroupBox groupBoxChuKuDan;
        internal Label labCKRiQi;
        internal TextBox txtCKRiQi;
        internal Label labDanJuBianHaoChuKu;
        internal TextBox txtDanJuBianHaoChuKu;
        internal DatePicker datepickerCK;
        internal Label labCKKHM;
        internal TextBox txtCKKHM;
        internal Button btnKH;
        internal Label labCKDH;
        internal TextBox txtCKDH;
        internal Button btnKHDH;
        internal Label labCKCK;
        internal TextBox txtCKCK;
        internal Label labCKJSR;
        internal TextBox txtCKJSR;
        internal Label labCKHJJE;
        internal TextBox txtCKHJJE;
        internal Label labCKZFFS;
        internal TextBox txtCKZFFS;
        internal Button btnCKZFFS;
        internal Label labCKBZ;
        internal TextBox txtCKBZ;
        internal Label labshenheCK;
        internal Label rukudayinfouCK;
        internal ToolBar toolBarChuKu;
        internal Button btnCAddMingXi;
        internal Button btnCShanChuMingXi;
        internal Button btnCQingKongMingXi;
        internal Button btnCChaXunKuCun;
        internal Button btnCChaXunShangPinXiangQing;
        internal DataGrid dataGridChuKu;

        /// <summary>
        /// Controls of the fourth tab, built by BuildSheZhiPage as four group boxes stacked inside
        /// a scroll viewer.
        /// </summary>
        internal GroupBox groupBoxXiaoShuWeiShu;
        internal Label labShuLiangWeiShu;
        internal Label labJiaGeWeiShu;
        internal TextBox txtShuLiangWeiShu;
        internal TextBox txtJiaGeWeiShu;
        internal Button btnXGXSWS;
        internal GroupBox groupBoxRuKuDanHao;
        internal Label labQZ;
        internal TextBox txtQZ;
        internal Button btnSZQZ;
        /// <summary>
        /// No items are added to this combo box or to cboxCKBHGS here.
        /// </summary>
        internal ComboBox cboxZHGS;
        internal GroupBox groupBoxChuKuDanHao;
        internal Label labCKQZ;
        internal TextBox txtCKQZ;
        internal Button btnSZQZ1;
        internal ComboBox cboxCKBHGS;
        internal GroupBox groupBoxQiYeXinXi;
        internal Label labqiyeming;
        internal Label labdianhua;
        internal Label labdizhi;
        internal Label labRKDJSM;
        internal Label labCKDJSM;
        internal TextBox txtqiyeming;
        internal TextBox txtdianhua;
        internal TextBox txtdizhi;
        internal TextBox txtRKDJSM;
        internal TextBox txtCKDJSM;
        internal Button btnSZQYM;

        /// <summary>
        /// Created by BuildRibbon; each RibbonButton field below is the button AddRibbonButton
        /// returned for one ribbon entry.
        /// </summary>
        internal System.Windows.Controls.Ribbon.Ribbon ribbon;
        internal RibbonButton rbsxdb;
        internal RibbonButton rbshdb;
        internal RibbonButton rbjjdb;
        internal RibbonButton rbcgrk;
        internal RibbonButton rbxzrkd;
        internal RibbonButton rbbcrkd;
        internal RibbonButton rbrkcshang;
        internal RibbonButton rbrkcxia;
        internal RibbonButton rbdyyl;
        internal RibbonButton rbdy;
        internal RibbonButton rkth;
        internal RibbonButton ckspck;
        internal RibbonButton ckxzckd;
        internal RibbonButton ckbcckd;
        internal RibbonButton ckcshang;
        internal RibbonButton ckcxia;
        internal RibbonButton ckdyyl;
        internal RibbonButton ckdy;
        internal RibbonButton ckkhth;
        internal RibbonButton cxrkcx;
        internal RibbonButton cxckcx;
        internal RibbonButton rbdysz;
        internal RibbonButton szgysgl;
        internal RibbonButton szckgl;
        internal RibbonButton szspgl;
        internal RibbonButton szcplbgl;
        internal RibbonButton szcpdwgl;
        internal RibbonButton szfkdwgl;
        internal RibbonButton szzffsgl;
        internal RibbonButton ckszkhgl;
        internal RibbonButton ckzffsgl;
        internal RibbonButton xtszbmgl;
        internal RibbonButton xtszczygl;
        internal RibbonButton xtszxtrz;
        internal RibbonButton xtszztgl;
        internal RibbonButton xtszbfhh;
        internal RibbonButton xtszcshsjk;
        internal RibbonButton xtszjzxkz;

        /// <summary>
        /// Builds the complete visual tree by hand and must run once before the window is shown; a
        /// second call would create a new set of controls, overwrite every field and subscribe
        /// Window_Loaded again, so it would run twice. The pages are built before BuildRibbon. The
        /// ribbon goes in the Auto-height first row and the tab control takes the star-sized second
        /// row, so the pages get all the height the ribbon leaves.
        /// </summary>
        public void InitializeComponent()
        {
            Loaded += Window_Loaded;

            tabControl = new TabControl();
            tabControl.Items.Add(new TabItem { Header = "待办事项", Content = BuildDaiBanPage() });
            tabControl.Items.Add(new TabItem { Header = "采购入库", Content = BuildRuKuPage() });
            tabControl.Items.Add(new TabItem { Header = "商品出库", Content = BuildChuKuPage() });
            tabControl.Items.Add(new TabItem { Header = "系统设置", Content = BuildSheZhiPage() });

            BuildRibbon();

            Grid root = new Grid();
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            root.RowDefinitions.Add(new RowDefinition());
            Grid.SetRow(ribbon, 0);
            Grid.SetRow(tabControl, 1);
            root.Children.Add(ribbon);
            root.Children.Add(tabControl);
            Content = root;
        }

        /// <summary>
        /// Builds the first tab: a label docked at the top, with dataGridDaiBan filling the rest
        /// because a DockPanel's last child takes the remaining space by default.
        /// </summary>
        private UIElement BuildDaiBanPage()
        {
            labelDaiBan = new Label();

            // The select-all checkbox is kept only as the column header below, not in a field.
            // Checked and Unchecked fire on any change of IsChecked, including one made in code,
            // while Click fires only for a user click, after the state has toggled; so a user
            // click runs two of these handlers, Checked or Unchecked first.
            CheckBox ckbSelectedAll = new CheckBox();
            ckbSelectedAll.Checked += ckbSelectedAll_Checked;
            ckbSelectedAll.Unchecked += ckbSelectedAll_Unchecked;
            ckbSelectedAll.Click += CkbSelectedAll_Click;

            dataGridDaiBan = new DataGrid();
            // The header of this column is the select-all checkbox rather than text. Every row
            // item must expose an XuanZe property. This grid keeps AutoGenerateColumns at its
            // default of true, so columns generated from the item properties are appended after
            // this one.
            dataGridDaiBan.Columns.Add(new DataGridCheckBoxColumn { Header = ckbSelectedAll, Binding = new Binding("XuanZe") { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged } });
            // This tunnelling preview event reaches the handler before the grid or the cell under
            // the pointer handles the double click.
            dataGridDaiBan.PreviewMouseDoubleClick += DataGridDaiBan_PreviewMouseDoubleClick;

            DockPanel page = new DockPanel();
            DockPanel.SetDock(labelDaiBan, Dock.Top);
            page.Children.Add(labelDaiBan);
            page.Children.Add(dataGridDaiBan);
            return page;
        }

        /// <summary>
        /// Builds the second tab. The WrapPanel shows the rows in the order they are added and
        /// wraps them onto new lines when the page is too narrow. The grid fills whatever height
        /// the group box and toolbar leave.
        /// </summary>
        private UIElement BuildRuKuPage()
        {
            groupBoxRuKuDan = new GroupBox { Header = "入库单" };
            labRKGYS = new Label { Content = "供应商" };
            txtRKGYS = new TextBox { Width = 120 };
            btnGHS = new Button { Content = "..." };
            // Each "..." button on this page has its own Click handler, matching the text box it
            // sits next to.
            btnGHS.Click += BtnGHS_Click;
            labRKLXR = new Label { Content = "联系人" };
            txtRKLXR = new TextBox { Width = 120 };
            btnRKLXR = new Button { Content = "..." };
            btnRKLXR.Click += BtnRKLXR_Click;
            labRKCK = new Label { Content = "入库仓库" };
            btnRKCK = new Button { Content = "..." };
            btnRKCK.Click += BtnRKCK_Click;
            labRKJSR = new Label { Content = "经手人" };
            txtRKJSR = new TextBox { Width = 120 };
            labRKYF = new Label { Content = "本次应付" };
            txtRKYF = new TextBox { Width = 120 };
            labRKFKZH = new Label { Content = "付款账户" };
            txtRKFKZH = new TextBox { Width = 120 };
            btnRKFKZH = new Button { Content = "..." };
            btnRKFKZH.Click += BtnRKFKZH_Click;
            labRKZFFS = new Label { Content = "支付方式" };
            txtRKZFFS = new TextBox { Width = 120 };
            btnRKZFFS = new Button { Content = "..." };
            btnRKZFFS.Click += BtnRKZFFS_Click;
            labRKBZ = new Label { Content = "备注" };
            txtRKBZ = new TextBox { Width = 240 };
            labRuKuRiQi = new Label { Content = "入库日期" };
            txtRuKuRiQi = new TextBox { Width = 120 };
            // Raised on every change of the text, including text set from code, not only when the
            // user finishes typing.
            txtRuKuRiQi.TextChanged += TxtRuKuRiQi_TextChanged;
            labDanJuBianHao = new Label { Content = "单据编号" };
            txtDanJuBianHao = new TextBox { Width = 120 };
            // Only the calendar opening and closing are handled; picking a date changes
            // SelectedDate without any handler attached here.
            datepicker = new DatePicker();
            datepicker.CalendarClosed += Datepicker_CalendarClosed;
            datepicker.CalendarOpened += Datepicker_CalendarOpened;
            // labshenhe and rukudayinfou get no content here and share the last row of the group
            // box.
            labshenhe = new Label();
            rukudayinfou = new Label();
            txtRKCK = new TextBox { Width = 120 };

            WrapPanel fields = new WrapPanel();
            // CreateField puts the date picker to the right of txtRuKuRiQi in one horizontal row.
            fields.Children.Add(CreateField(labRuKuRiQi, txtRuKuRiQi, datepicker));
            fields.Children.Add(CreateField(labDanJuBianHao, txtDanJuBianHao));
            fields.Children.Add(CreateField(labRKGYS, txtRKGYS, btnGHS));
            fields.Children.Add(CreateField(labRKLXR, txtRKLXR, btnRKLXR));
            fields.Children.Add(CreateField(labRKCK, txtRKCK, btnRKCK));
            fields.Children.Add(CreateField(labRKJSR, txtRKJSR));
            fields.Children.Add(CreateField(labRKYF, txtRKYF));
            fields.Children.Add(CreateField(labRKZFFS, txtRKZFFS, btnRKZFFS));
            fields.Children.Add(CreateField(labRKFKZH, txtRKFKZH, btnRKFKZH));
            fields.Children.Add(CreateField(labRKBZ, txtRKBZ));
            fields.Children.Add(CreateField(labshenhe, rukudayinfou));
            groupBoxRuKuDan.Content = fields;

            // Each CreateEditColumn call binds one property of the row items by name. Its Changed
            // handler is attached to the text box the column creates while a cell is edited, so
            // the handler sees each keystroke before the edit is committed and before
            // CellEditEnding runs.
            dataGridRuKu = new DataGrid { AutoGenerateColumns = false };
            dataGridRuKu.Columns.Add(CreateEditColumn("数量", "ShuLiang", ShuLiangChanged));
            dataGridRuKu.Columns.Add(CreateEditColumn("单价", "DanJia", DanJiaChanged));
            dataGridRuKu.Columns.Add(CreateEditColumn("含税价", "HanShuiJia", HanShuiJiaChanged));
            dataGridRuKu.Columns.Add(CreateEditColumn("折扣", "ZheKouLv", ZheKouChanged));
            dataGridRuKu.Columns.Add(CreateEditColumn("税率", "ShuiLv", ShuiLvChanged));
            dataGridRuKu.Columns.Add(CreateEditColumn("其他", "QiTaFeiYong", QitaChanged));
            dataGridRuKu.Columns.Add(CreateEditColumn("总金额", "ZongJinE", ZongJinEChanged));
            dataGridRuKu.Columns.Add(CreateEditColumn("备注", "BeiZhu", BeiZhuChanged));
            // CellEditEnding is raised when a cell edit is committed or cancelled, after that
            // cell's TextChanged events; BeginningEdit is raised before a cell enters edit mode
            // and can cancel it.
            dataGridRuKu.CellEditEnding += DataGridRuKu_CellEditEnding;
            dataGridRuKu.BeginningEdit += DataGridRuKu_BeginningEdit;

            toolBar = new ToolBar();
            btnAddMingXi = new Button { Content = "添加明细" };
            btnAddMingXi.Click += BtnAddMingXi_Click;
            btnShanChuMingXi = new Button { Content = "删除明细" };
            btnShanChuMingXi.Click += BtnShanChuMingXi_Click;
            btnQingKongMingXi = new Button { Content = "清空明细" };
            btnQingKongMingXi.Click += BtnQingKongMingXi_Click;
            btnChaXunKuCun = new Button { Content = "查询库存" };
            btnChaXunKuCun.Click += BtnChaXunKuCun_Click;
            btnChaXunShangPinXiangQing = new Button { Content = "商品详情" };
            toolBar.Items.Add(btnAddMingXi);
            toolBar.Items.Add(btnShanChuMingXi);
            toolBar.Items.Add(btnQingKongMingXi);
            toolBar.Items.Add(btnChaXunKuCun);
            toolBar.Items.Add(btnChaXunShangPinXiangQing);

            // The group box and toolbar both dock to the top in the order they are added, so the
            // group box sits above the toolbar; the grid, added last, is the fill child.
            DockPanel page = new DockPanel();
            DockPanel.SetDock(groupBoxRuKuDan, Dock.Top);
            DockPanel.SetDock(toolBar, Dock.Top);
            page.Children.Add(groupBoxRuKuDan);
            page.Children.Add(toolBar);
            page.Children.Add(dataGridRuKu);
            return page;
        }

        /// <summary>
        /// Builds the third tab with the same structure as BuildRuKuPage, using its own controls
        /// and handlers.
        /// </summary>
        private UIElement BuildChuKuPage()
        {
            groupBoxChuKuDan = new GroupBox { Header = "出库单" };
            labCKRiQi = new Label { Content = "出库日期" };
            txtCKRiQi = new TextBox { Width = 120 };
            // As with txtRuKuRiQi, this fires on every text change, including ones made in code.
            txtCKRiQi.TextChanged += TxtCKRiQi_TextChanged;
            labDanJuBianHaoChuKu = new Label { Content = "单据编号" };
            txtDanJuBianHaoChuKu = new TextBox { Width = 120 };
            datepickerCK = new DatePicker();
            datepickerCK.CalendarClosed += DatepickerCK_CalendarClosed;
            datepickerCK.CalendarOpened += DatepickerCK_CalendarOpened;
            labCKKHM = new Label { Content = "客户名" };
            txtCKKHM = new TextBox { Width = 120 };
            btnKH = new Button { Content = "..." };
            btnKH.Click += BtnKH_Click;
            labCKDH = new Label { Content = "电话" };
            txtCKDH = new TextBox { Width = 120 };
            btnKHDH = new Button { Content = "..." };
            btnKHDH.Click += BtnKHDH_Click;
            labCKCK = new Label { Content = "出库仓库" };
            txtCKCK = new TextBox { Width = 120 };
            labCKJSR = new Label { Content = "经手人" };
            txtCKJSR = new TextBox { Width = 120 };
            labCKHJJE = new Label { Content = "合计金额" };
            txtCKHJJE = new TextBox { Width = 120 };
            labCKZFFS = new Label { Content = "支付方式" };
            txtCKZFFS = new TextBox { Width = 120 };
            btnCKZFFS = new Button { Content = "..." };
            btnCKZFFS.Click += BtnCKZFFS_Click;
            labCKBZ = new Label { Content = "备注" };
            txtCKBZ = new TextBox { Width = 240 };
            labshenheCK = new Label();
            rukudayinfouCK = new Label();

            WrapPanel fields = new WrapPanel();
            fields.Children.Add(CreateField(labCKRiQi, txtCKRiQi, datepickerCK));
            fields.Children.Add(CreateField(labDanJuBianHaoChuKu, txtDanJuBianHaoChuKu));
            fields.Children.Add(CreateField(labCKKHM, txtCKKHM, btnKH));
            fields.Children.Add(CreateField(labCKDH, txtCKDH, btnKHDH));
            // This row holds only a label and a text box; txtCKCK has no button.
            fields.Children.Add(CreateField(labCKCK, txtCKCK));
            fields.Children.Add(CreateField(labCKJSR, txtCKJSR));
            fields.Children.Add(CreateField(labCKHJJE, txtCKHJJE));
            fields.Children.Add(CreateField(labCKZFFS, txtCKZFFS, btnCKZFFS));
            fields.Children.Add(CreateField(labCKBZ, txtCKBZ));
            fields.Children.Add(CreateField(labshenheCK, rukudayinfouCK));
            groupBoxChuKuDan.Content = fields;

            toolBarChuKu = new ToolBar();
            btnCAddMingXi = new Button { Content = "添加明细" };
            btnCAddMingXi.Click += BtnCAddMingXi_Click;
            btnCShanChuMingXi = new Button { Content = "删除明细" };
            btnCShanChuMingXi.Click += BtnCShanChuMingXi_Click;
            btnCQingKongMingXi = new Button { Content = "清空明细" };
            btnCQingKongMingXi.Click += BtnCQingKongMingXi_Click;
            btnCChaXunKuCun = new Button { Content = "查询库存" };
            btnCChaXunKuCun.Click += BtnCChaXunKuCun_Click;
            btnCChaXunShangPinXiangQing = new Button { Content = "商品详情" };
            toolBarChuKu.Items.Add(btnCAddMingXi);
            toolBarChuKu.Items.Add(btnCShanChuMingXi);
            toolBarChuKu.Items.Add(btnCQingKongMingXi);
            toolBarChuKu.Items.Add(btnCChaXunKuCun);
            toolBarChuKu.Items.Add(btnCChaXunShangPinXiangQing);

            // The editing text boxes of these columns call the ChuKu variants of the change
            // handlers, so edits in this grid go to different handlers from those of dataGridRuKu.
            dataGridChuKu = new DataGrid { AutoGenerateColumns = false };
            dataGridChuKu.Columns.Add(CreateEditColumn("数量", "ShuLiang", ShuLiangChuKuChanged));
            dataGridChuKu.Columns.Add(CreateEditColumn("单价", "DanJia", DanJiaChuKuChanged));
            dataGridChuKu.Columns.Add(CreateEditColumn("含税价", "HanShuiJia", HanShuiJiaChuKuChanged));
            dataGridChuKu.Columns.Add(CreateEditColumn("折扣", "ZheKouLv", ZheKouChuKuChanged));
            dataGridChuKu.Columns.Add(CreateEditColumn("税率", "ShuiLv", ShuiLvChuKuChanged));
            dataGridChuKu.Columns.Add(CreateEditColumn("其他", "QiTaFeiYong", QitaChuKuChanged));
            dataGridChuKu.Columns.Add(CreateEditColumn("总金额", "ZongJinE", ZongJinEChuKuChanged));
            dataGridChuKu.Columns.Add(CreateEditColumn("备注", "BeiZhu", BeiZhuChuKuChanged));
            dataGridChuKu.CellEditEnding += DataGridChuKu_CellEditEnding;
            dataGridChuKu.BeginningEdit += DataGridChuKu_BeginningEdit;

            DockPanel page = new DockPanel();
            DockPanel.SetDock(groupBoxChuKuDan, Dock.Top);
            DockPanel.SetDock(toolBarChuKu, Dock.Top);
            page.Children.Add(groupBoxChuKuDan);
            page.Children.Add(toolBarChuKu);
            page.Children.Add(dataGridChuKu);
            return page;
        }

        /// <summary>
        /// Builds the fourth tab. A StackPanel gives its children unlimited height, so it is
        /// wrapped in a ScrollViewer; without it the lower group boxes would be cut off when the
        /// window is short.
        /// </summary>
        private UIElement BuildSheZhiPage()
        {
            groupBoxXiaoShuWeiShu = new GroupBox { Header = "小数位数" };
            labShuLiangWeiShu = new Label { Content = "数量小数位数" };
            labJiaGeWeiShu = new Label { Content = "价格小数位数" };
            txtShuLiangWeiShu = new TextBox { Width = 60 };
            // Both digit-count text boxes raise TextChanged on every change, apart from the Click
            // of btnXGXSWS.
            txtShuLiangWeiShu.TextChanged += TxtShuLiangWeiShu_TextChanged;
            txtJiaGeWeiShu = new TextBox { Width = 60 };
            txtJiaGeWeiShu.TextChanged += TxtJiaGeWeiShu_TextChanged;
            btnXGXSWS = new Button { Content = "修改" };
            btnXGXSWS.Click += BtnXGXSWS_Click;
            StackPanel xiaoShu = new StackPanel();
            xiaoShu.Children.Add(CreateField(labShuLiangWeiShu, txtShuLiangWeiShu));
            xiaoShu.Children.Add(CreateField(labJiaGeWeiShu, txtJiaGeWeiShu));
            // CreateField with a single element only gives the button the same margin as the rows
            // above it.
            xiaoShu.Children.Add(CreateField(btnXGXSWS));
            groupBoxXiaoShuWeiShu.Content = xiaoShu;

            groupBoxRuKuDanHao = new GroupBox { Header = "入库单号" };
            labQZ = new Label { Content = "单号前缀" };
            txtQZ = new TextBox { Width = 120 };
            cboxZHGS = new ComboBox { Width = 160 };
            btnSZQZ = new Button { Content = "设置" };
            btnSZQZ.Click += BtnSZQZ_Click;
            // All four controls of the group go into one horizontal row, in argument order.
            groupBoxRuKuDanHao.Content = CreateField(labQZ, txtQZ, cboxZHGS, btnSZQZ);

            groupBoxChuKuDanHao = new GroupBox { Header = "出库单号" };
            labCKQZ = new Label { Content = "单号前缀" };
            txtCKQZ = new TextBox { Width = 120 };
            cboxCKBHGS = new ComboBox { Width = 160 };
            btnSZQZ1 = new Button { Content = "设置" };
            btnSZQZ1.Click += BtnSZQZ_Click;
            groupBoxChuKuDanHao.Content = CreateField(labCKQZ, txtCKQZ, cboxCKBHGS, btnSZQZ1);

            groupBoxQiYeXinXi = new GroupBox { Header = "企业信息" };
            labqiyeming = new Label { Content = "企业名称" };
            labdianhua = new Label { Content = "电话" };
            labdizhi = new Label { Content = "地址" };
            labRKDJSM = new Label { Content = "入库单据说明" };
            labCKDJSM = new Label { Content = "出库单据说明" };
            txtqiyeming = new TextBox { Width = 240 };
            txtdianhua = new TextBox { Width = 240 };
            txtdizhi = new TextBox { Width = 240 };
            txtRKDJSM = new TextBox { Width = 240 };
            txtCKDJSM = new TextBox { Width = 240 };
            btnSZQYM = new Button { Content = "设置" };
            btnSZQYM.Click += BtnSZQYM_Click;
            StackPanel qiYe = new StackPanel();
            qiYe.Children.Add(CreateField(labqiyeming, txtqiyeming));
            qiYe.Children.Add(CreateField(labdianhua, txtdianhua));
            qiYe.Children.Add(CreateField(labdizhi, txtdizhi));
            qiYe.Children.Add(CreateField(labRKDJSM, txtRKDJSM));
            qiYe.Children.Add(CreateField(labCKDJSM, txtCKDJSM));
            qiYe.Children.Add(CreateField(btnSZQYM));
            groupBoxQiYeXinXi.Content = qiYe;

            // The group boxes stack from top to bottom in the order added.
            StackPanel page = new StackPanel();
            page.Children.Add(groupBoxXiaoShuWeiShu);
            page.Children.Add(groupBoxRuKuDanHao);
            page.Children.Add(groupBoxChuKuDanHao);
            page.Children.Add(groupBoxQiYeXinXi);
            return new ScrollViewer { Content = page };
        }

        /// <summary>
        /// Creates the ribbon with a one-item application menu and five tabs. Tabs, groups and
        /// buttons appear in the order they are added, and every button is stored in its field
        /// through AddRibbonButton.
        /// </summary>
        private void BuildRibbon()
        {
            ribbon = new System.Windows.Controls.Ribbon.Ribbon();
            // Fires when the selected ribbon tab changes; nothing here links it to the selection
            // of tabControl.
            ribbon.SelectionChanged += Ribbon_SelectionChanged;

            RibbonApplicationMenu applicationMenu = new RibbonApplicationMenu();
            RibbonApplicationMenuItem menuItem = new RibbonApplicationMenuItem { Header = "退出" };
            menuItem.Click += RibbonApplicationMenuItem_Click;
            applicationMenu.Items.Add(menuItem);
            ribbon.ApplicationMenu = applicationMenu;

            RibbonTab daiBanTab = new RibbonTab { Header = "待办" };
            RibbonGroup daiBanGroup = AddRibbonGroup(daiBanTab, "待办事项");
            // Each handler is named after the first button field it is wired to.
            rbsxdb = AddRibbonButton(daiBanGroup, "刷新待办", Rbsxdb_Click);
            rbshdb = AddRibbonButton(daiBanGroup, "审核", Rbshdb_Click);
            rbjjdb = AddRibbonButton(daiBanGroup, "拒绝", Rbjjdb_Click);
            ribbon.Items.Add(daiBanTab);

            RibbonTab ruKuTab = new RibbonTab { Header = "入库" };
            RibbonGroup ruKuGroup = AddRibbonGroup(ruKuTab, "入库单");
            rbcgrk = AddRibbonButton(ruKuGroup, "采购入库", Rbcgrk_Click);
            rbxzrkd = AddRibbonButton(ruKuGroup, "新增入库单", Rbcgrk_Click);
            rbbcrkd = AddRibbonButton(ruKuGroup, "保存入库单", Rbbcrkd_Click);
            rbrkcshang = AddRibbonButton(ruKuGroup, "上一单", Rbrkcshang_Click);
            rbrkcxia = AddRibbonButton(ruKuGroup, "下一单", Rbrkcxia_Click);
            RibbonGroup ruKuPrintGroup = AddRibbonGroup(ruKuTab, "打印");
            rbdyyl = AddRibbonButton(ruKuPrintGroup, "打印预览", Rbdyyl_Click);
            rbdy = AddRibbonButton(ruKuPrintGroup, "打印", Rbdy_Click);
            RibbonGroup ruKuReturnGroup = AddRibbonGroup(ruKuTab, "退货");
            rkth = AddRibbonButton(ruKuReturnGroup, "退货", Rkth_Click);
            ribbon.Items.Add(ruKuTab);

            RibbonTab chuKuTab = new RibbonTab { Header = "出库" };
            RibbonGroup chuKuGroup = AddRibbonGroup(chuKuTab, "出库单");
            ckspck = AddRibbonButton(chuKuGroup, "商品出库", Ckspck_Click);
            ckxzckd = AddRibbonButton(chuKuGroup, "新增出库单", Ckxzckd_Click);
            ckbcckd = AddRibbonButton(chuKuGroup, "保存出库单", Ckbcckd_Click);
            ckcshang = AddRibbonButton(chuKuGroup, "上一单", Ckcshang_Click);
            ckcxia = AddRibbonButton(chuKuGroup, "下一单", Ckcxia_Click);
            RibbonGroup chuKuPrintGroup = AddRibbonGroup(chuKuTab, "打印");
            ckdyyl = AddRibbonButton(chuKuPrintGroup, "打印预览", Ckdyyl_Click);
            ckdy = AddRibbonButton(chuKuPrintGroup, "打印", Ckdy_Click);
            RibbonGroup chuKuReturnGroup = AddRibbonGroup(chuKuTab, "退货");
            ckkhth = AddRibbonButton(chuKuReturnGroup, "客户退货", Ckkhth_Click);
            ribbon.Items.Add(chuKuTab);

            RibbonTab chaXunTab = new RibbonTab { Header = "查询" };
            RibbonGroup chaXunGroup = AddRibbonGroup(chaXunTab, "查询");
            cxrkcx = AddRibbonButton(chaXunGroup, "入库查询", Cxrkcx_Click);
            cxckcx = AddRibbonButton(chaXunGroup, "出库查询", Cxckcx_Click);
            ribbon.Items.Add(chaXunTab);

            RibbonTab sheZhiTab = new RibbonTab { Header = "设置" };
            RibbonGroup printSetGroup = AddRibbonGroup(sheZhiTab, "打印");
            rbdysz = AddRibbonButton(printSetGroup, "打印设置", Rbdysz_Click);
            RibbonGroup ruKuSetGroup = AddRibbonGroup(sheZhiTab, "入库设置");
            szgysgl = AddRibbonButton(ruKuSetGroup, "供应商管理", Szgysgl_Click);
            szckgl = AddRibbonButton(ruKuSetGroup, "仓库管理", Szckgl_Click);
            szspgl = AddRibbonButton(ruKuSetGroup, "商品管理", Szspgl_Click);
            szcplbgl = AddRibbonButton(ruKuSetGroup, "产品类别管理", Szcplbgl_Click);
            szcpdwgl = AddRibbonButton(ruKuSetGroup, "产品单位管理", Szcpdwgl_Click);
            szfkdwgl = AddRibbonButton(ruKuSetGroup, "付款账户管理", Szfkdwgl_Click);
            szzffsgl = AddRibbonButton(ruKuSetGroup, "支付方式管理", Szzffsgl_Click);
            RibbonGroup chuKuSetGroup = AddRibbonGroup(sheZhiTab, "出库设置");
            ckszkhgl = AddRibbonButton(chuKuSetGroup, "客户管理", Ckszkhgl_Click);
            ckzffsgl = AddRibbonButton(chuKuSetGroup, "支付方式管理", Ckzffsgl_Click);
            RibbonGroup systemGroup = AddRibbonGroup(sheZhiTab, "系统设置");
            xtszbmgl = AddRibbonButton(systemGroup, "部门管理", Xtszbmgl_Click);
            xtszczygl = AddRibbonButton(systemGroup, "操作员管理", Xtszczygl_Click);
            xtszxtrz = AddRibbonButton(systemGroup, "系统日志", Xtszxtrz_Click);
            xtszztgl = AddRibbonButton(systemGroup, "账套管理", Xtszztgl_Click);
            xtszbfhh = AddRibbonButton(systemGroup, "备份恢复", Xtszbfhh_Click);
            xtszcshsjk = AddRibbonButton(systemGroup, "初始化数据库", Xtszcshsjk_Click);
            xtszjzxkz = AddRibbonButton(systemGroup, "选项控制", Xtszjzxkz_Click);
            ribbon.Items.Add(sheZhiTab);
        }

        /// <summary>
        /// Appends a new group to the end of the tab, so call order sets group order, and returns
        /// it so buttons can be added to it.
        /// </summary>
        private static RibbonGroup AddRibbonGroup(RibbonTab tab, string header)
        {
            RibbonGroup group = new RibbonGroup { Header = header };
            tab.Items.Add(group);
            return group;
        }

        /// <summary>
        /// Creates a button with the given label, subscribes the handler, appends the button to the
        /// group and returns it. The handler receives the button as its sender.
        /// </summary>
        private static RibbonButton AddRibbonButton(RibbonGroup group, string label, RoutedEventHandler click)
        {
            RibbonButton button = new RibbonButton { Label = label };
            button.Click += click;
            group.Items.Add(button);
            return button;
        }

        /// <summary>
        /// Wraps the given elements in a horizontal StackPanel, in argument order, with a margin of
        /// 4 on every side; with no arguments it returns an empty panel. A WPF element can have
        /// only one parent, so passing an element that already sits in another panel throws.
        /// </summary>
        private static StackPanel CreateField(params UIElement[] elements)
        {
            StackPanel field = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(4) };
            foreach (UIElement element in elements)
            {
                field.Children.Add(element);
            }
            return field;
        }

        /// <summary>
        /// Builds a new Style for each column. Its EventSetter attaches the handler to every
        /// TextBox the column creates as its editing element, because the column makes those text
        /// boxes itself each time a cell enters edit mode. The binding names only a property, so a
        /// row item without that property shows an empty cell and logs a binding error in the trace
        /// output instead of throwing.
        /// </summary>
        private static DataGridTextColumn CreateEditColumn(string header, string path, TextChangedEventHandler changed)
        {
            Style editStyle = new Style(typeof(TextBox));
            editStyle.Setters.Add(new EventSetter(TextBox.TextChangedEvent, changed));
            return new DataGridTextColumn { Header = header, Binding = new Binding(path), EditingElementStyle = editStyle };
        }

        /// <summary>
        /// Three string properties, all null until set; Chang and Kuan are held as text, so any
        /// numeric use of them has to parse them first.
        /// </summary>
        public class MyPaper
        {
            public string PaperMing { get; set; }
            public string Chang { get; set; }
            public string Kuan { get; set; }
        }
        /// <summary>
        /// Pairs a flag with a text value; IsCunzai defaults to false and JingShouRen to null.
        /// </summary>
        public class ZhangdanChaXunXia
        {
            public bool IsCunzai { get; set; }
            public string JingShouRen { get; set; }
        }
    }

    /// <summary>
    /// Declared without an access modifier, so it is internal to the assembly. Its eighteen
    /// properties are all strings with no initial values, so each is null until assigned, and any
    /// numeric value kept in them must be parsed before use.
    /// </summary>
    class MyprintC
    {
        public string ShangBianJu { get; set; }
        public string XiaBianJu { get; set; }
        public string ZuoBianJu { get; set; }
        public string YouBianJu { get; set; }
        public string ZhiChangDu { get; set; }
        public string ZhiKuanDu { get; set; }
        public string ZhiMing { get; set; }
        public string DaYinFangXiang { get; set; }
        public string RuKuShiJian { get; set; }
        public string DanJuBianHao { get; set; }
        public string GongYingShang { get; set; }
        public string LianXiRen { get; set; }
        public string RuKuCangKu { get; set; }
        public string JingShouRen { get; set; }
        public string BenCiYingFu { get; set; }
        public string ZhiFuFangShi { get; set; }
        public string FuKuanZhangHu { get; set; }
        public string ZhangDanBeiZhu { get; set; }
    }
}
