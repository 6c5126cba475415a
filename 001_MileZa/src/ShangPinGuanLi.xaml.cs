/*
 * Manages product categories, stored as a tree table of rows linked to their parents, and the
 * products filed under them, in a WPF window that can also hand picked products back to its
 * caller. getDepts or getDeptsoly reads the category rows, getTrees nests them and the result is
 * bound to departmentTree. Selecting a node gathers its subtree with readTree and filters listAll
 * by category name into listZhiDing. zhankaishousuo writes expand and selection state back to the
 * tree table, and each rebuild reads it again. listAll and listZhiDing share product objects, and
 * most grid handlers first work out which of the two the grid shows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Npgsql;
using System.Data;
using System.Windows.Forms;
namespace MileZa
{
    /// <summary>
    /// ShangPinGuanLi.xaml 的交互逻辑
    /// </summary>
    public partial class ShangPinGuanLi : Window
    {
        /// <summary>
        /// Every product row from the product table, in id order, with XuHao numbered 1, 2, 3… by
        /// readShangPinXinXi. readShangPinXinXi clears this same list object and fills it again
        /// with new objects, so the grid can stay bound to it while its contents are replaced.
        /// </summary>
        List<ShangPinXInXi> listAll = new List<ShangPinXInXi>();
        /// <summary>
        /// The subset the grid shows after a tree selection or a query. It holds the same objects
        /// as listAll, not copies, so ticking XuanZe or renumbering XuHao through either list
        /// changes both. After readShangPinXinXi runs, it still holds the objects from before that
        /// reload.
        /// </summary>
        List<ShangPinXInXi> listZhiDing = new List<ShangPinXInXi>();
        /// <summary>
        /// Scratch list for BtnChaXun_Click: it is filled with the matches, copied into listZhiDing
        /// and cleared again before the handler ends.
        /// </summary>
        List<ShangPinXInXi> listAllCha = new List<ShangPinXInXi>();
        /// <summary>
        /// Re-entry guard for the tree handlers. While it is true,
        /// DepartmentTree_SelectedItemChanged, zhankaiz_Click and shousuoz_Click return at once, so
        /// a tree rebuild started inside one of them does not run the subtree filtering again. It
        /// is static, so every open instance of this window shares it.
        /// </summary>
        private static bool zhuangTai = false;
        /// <summary>
        /// Root nodes of the category tree as built by getTrees(0, …), each carrying its
        /// descendants in Nodes. The add, edit and delete handlers replace this reference and
        /// rebind it. The expand, collapse and double-click handlers bind a fresh tree without
        /// storing it here.
        /// </summary>
        List<DepartmentModel> departmentModels = new List<DepartmentModel>();
        /// <summary>
        /// Mode passed to the constructor. When it is 0, BtnXuanZe_Click and
        /// DataGrid_PreviewMouseDoubleClick empty the MainClass pick lists and close the window
        /// with DialogResult true, so no product is handed back. Any other value hands back the
        /// ticked or double-clicked products.
        /// </summary>
        private int mValue;
        /// <summary>  
        /// 树的部门实体类 商品管理  
        /// </summary>  
        public class DepartmentModel
        {
            /// <summary>
            /// One category row. The constructor gives each node an empty Nodes list and a ParentId
            /// of 0. A node built without a parent is therefore a root for getTrees(0, …), and its
            /// Nodes can be read before getTrees fills it.
            /// </summary>
            public DepartmentModel()
            {
                Nodes = new List<DepartmentModel>();
                ParentId = 0;
            }
            /// <summary>
            /// Primary key from the id column. getTrees and readTree match children to it through
            /// ParentId, and iscunzaixiaji compares it as text with the dengji column.
            /// </summary>
            public int id { get; set; }
            public string deptName { get; set; }
            /// <summary>
            /// Parent id read from the dengji column; 0 marks a top-level category. aAddTong_Click
            /// copies this value to create a sibling, while aAddXia_Click uses the node's id to
            /// create a child.
            /// </summary>
            public int ParentId { get; set; }
            /// <summary>
            /// Children filled in by getTrees. readTree does not use it and works on the flat list
            /// instead.
            /// </summary>
            public List<DepartmentModel> Nodes { get; set; }
            /// <summary>
            /// IsExpanded comes from the isexpand column, where any value other than the text 0
            /// counts as expanded. IsSelected comes from isselected in getDepts, where only the
            /// text 1 counts, and it is false for every node from getDeptsoly.
            /// </summary>
            public bool IsExpanded { get; set; }
            public bool IsSelected { get; set; }
        }

        /// <summary>
        /// 没点击树查看显示
        /// </summary>
        /// <returns></returns>
        public List<DepartmentModel> getDepts()
        {
            // Reads every category row into a flat list with no nesting; getTrees builds the
            // hierarchy from it. This variant keeps the stored selection flag, so the rebuilds
            // that follow zhankaishousuo use it to show the row it marked as selected.
            List<DepartmentModel> menus = new List<DepartmentModel>();
            try
            {
                using (NpgsqlConnection con = new NpgsqlConnection(MainClass.connString))
                {
                    con.Open();
                    // Rows come back in id order, and getTrees keeps that order among siblings
                    // because Where preserves the input order.
                    string stm = "SELECT * FROM " + MainClass.softShangPinMingTree + " ORDER BY id ASC;";
                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(stm, con))
                        {
                            using (NpgsqlDataReader rdr = cmd.ExecuteReader())
                            {
                                while (rdr.Read())
                                {
                                    bool zhuangtai = false;


                                    // A NULL isexpand reads as an empty string, which is not 0, so
                                    // such a row is shown expanded.
                                    if (rdr["isexpand"].ToString().Equals("0"))
                                    {
                                        zhuangtai = false;
                                    }
                                    else
                                    {
                                        zhuangtai = true;
                                    }



                                    bool isplge = false;
                                    // Only the exact text 1 selects a node; NULL, 0 or anything
                                    // else leaves it unselected. zhankaishousuo writes 0 to every
                                    // row before writing 1 to the rows of one name.
                                    if (rdr["isselected"].ToString().Equals("1"))
                                    {

                                        isplge = true;
                                    }
                                    else
                                    {
                                        isplge = false;
                                    }

                                    // If id or dengji is not an integer, int.Parse throws and the
                                    // inner catch returns the rows added so far. The tree is then
                                    // cut short at that row instead of failing.
                                    menus.Add(new DepartmentModel
                                    {
                                        id = int.Parse(rdr["id"].ToString()),
                                        deptName = rdr["shangpinming"].ToString(),
                                        ParentId = int.Parse(rdr["dengji"].ToString()),
                                        IsExpanded = zhuangtai,
                                        IsSelected = isplge
                                    });
                                }
                            }
                            return menus;
                        }
                    }
                    catch
                    {
                        return menus;
                    }
                }
            }
            catch
            {
                // A failure to open the connection lands here and yields an empty list, which
                // getTrees turns into an empty tree.
                return menus;
            }
        }
        /// <summary>
        /// 点击树查看显示
        /// </summary>
        /// <returns></returns>
        public List<DepartmentModel> getDeptsoly()
        {
            // Same query and parsing as getDepts, except IsSelected is forced to false for every
            // row. The constructor uses it so the first tree shown ignores any selection
            // zhankaishousuo stored before, while stored expand states still apply.
            List<DepartmentModel> menus = new List<DepartmentModel>();
            try
            {
                using (NpgsqlConnection con = new NpgsqlConnection(MainClass.connString))
                {
                    con.Open();
                    string stm = "SELECT * FROM " + MainClass.softShangPinMingTree + " ORDER BY id ASC;";
                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(stm, con))
                        {
                            using (NpgsqlDataReader rdr = cmd.ExecuteReader())
                            {
                                while (rdr.Read())
                                {
                                    bool zhuangtai = false;


                                    if (rdr["isexpand"].ToString().Equals("0"))
                                    {
                                        zhuangtai = false;
                                    }
                                    else
                                    {
                                        zhuangtai = true;
                                    }

                                    menus.Add(new DepartmentModel
                                    {
                                        id = int.Parse(rdr["id"].ToString()),
                                        deptName = rdr["shangpinming"].ToString(),
                                        ParentId = int.Parse(rdr["dengji"].ToString()),
                                        IsExpanded = zhuangtai,
                                        IsSelected = false
                                    });
                                }
                            }
                            return menus;
                        }
                    }
                    catch
                    {
                        return menus;
                    }
                }
            }
            catch
            {
                return menus;
            }
        }
        /// <summary>
        /// Turns the flat category list into nested nodes. It returns the nodes whose ParentId
        /// equals parentid and, for each one, recursively fills Nodes from the remaining rows.
        /// Example: rows 1 (parent 0), 2 (parent 1), 3 (parent 1) and 4 (parent 2) give getTrees(0,
        /// …) = [1], with 1.Nodes = [2, 3] and 2.Nodes = [4]. Rows whose parent chain never reaches
        /// parentid are left out of the result.
        /// </summary>
        public List<DepartmentModel> getTrees(int parentid, List<DepartmentModel> nodes)
        {
            List<DepartmentModel> query = nodes.Where(x => x.ParentId == parentid).ToList();
            // The recursion only searches rows not taken at this level. The list shrinks whenever
            // this level is non-empty, so the recursion ends even if parent links form a loop.
            List<DepartmentModel> list = nodes.Where(x => x.ParentId != parentid).ToList();
            foreach (DepartmentModel t in query)
            {
                // This replaces the Nodes list the constructor created, so every call nests the
                // nodes from scratch.
                t.Nodes = getTrees(t.id, list);
            }
            return query;
        }
        /// <summary>
        /// 展开节点
        /// </summary>
        /// <param name="control">ItemsControl</param>
        /// <param name="expandNode">展开节点</param>
        private void SetNodeExpandedState(ItemsControl control, bool expandNode)
        {
            // Expands or collapses, depth first, each generated TreeViewItem under control that
            // has children. It changes only the visual items, not the isexpand column, so the next
            // rebuild from getDepts brings back the stored states. Any exception is swallowed and
            // the walk stops where it failed.
            try
            {
                if (control != null)
                {
                    foreach (var item in control.Items)
                    {
                        // Items whose container has not been generated return null and are skipped
                        // along with their subtree.
                        TreeViewItem treeItem = control.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
                        if (treeItem != null && treeItem.HasItems)
                        {
                            treeItem.IsExpanded = expandNode;

                            // Child containers are generated only after the parent is expanded and
                            // laid out. Forcing UpdateLayout here lets the recursive call find
                            // them; without it, ContainerFromItem would return null for the
                            // children and the recursion would skip them.
                            if (treeItem.ItemContainerGenerator.Status != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                            {
                                treeItem.UpdateLayout();// 加载层次结构
                            }
                            SetNodeExpandedState(treeItem, expandNode);//递归步骤
                        }
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// 向上查找树
        /// </summary>
        /// <typeparam name="T">用于指定搜索节点的类型的类型参数</typeparam>
        /// <param name="source">搜索开始的节点</param>
        /// <returns>搜索结果，如果未找到则返回null</returns>
        private static DependencyObject VisualUpwardSearch<T>(DependencyObject source)
        {
            // Walks up the visual tree from source until it reaches an element whose runtime type
            // is exactly T, not a subclass, and returns it. The result is source itself if source
            // already is a T, and null if the top of the tree is passed.
            while (source != null && source.GetType() != typeof(T))
            {
                source = VisualTreeHelper.GetParent(source);
            }
            return source;
        }
        /// <summary>
        /// Stores the mode, then loads and binds the category tree; Window_Loaded fills the product
        /// grid later.
        /// </summary>
        public ShangPinGuanLi(int value)
        {
            mValue = value;
            InitializeComponent();
            departmentModels.Clear();
            // getDeptsoly is used here, unlike the later rebuilds, so that no node starts out
            // selected.
            departmentModels = getTrees(0, getDeptsoly());
            departmentTree.ItemsSource = departmentModels;

        }

        /// <summary>
        /// Renames the selected category after asking for a new name. Nothing happens without a
        /// selection, with an empty or blank answer, or when a category row with that exact name
        /// already exists.
        /// </summary>
        private void eEdit_Click(object sender, RoutedEventArgs e)
        {
            if (departmentTree.SelectedItem != null)
            {
                //  Tree.SelectedItem即为正选中的项目，ID、Content均可。
                DepartmentModel stp = (DepartmentModel)departmentTree.SelectedItem;

                // InputBox returns an empty string when the user cancels, and the blank check
                // below treats that as no answer.
                string textxinx = Microsoft.VisualBasic.Interaction.InputBox("原商品类别为:" + stp.deptName.ToString(), "请输入新的商品类别", "", -1, -1);
                // Only this emptiness test trims. The name that is checked and stored is the text
                // exactly as typed, so leading or trailing spaces become part of it.
                if (!textxinx.Trim().Equals(""))
                {
                    if (iscunzai(textxinx) == false)
                    {
                        // Products store their category as text, so they are renamed with the
                        // category row and read again to keep matching this node.
                        xiugaiLeiBie(stp.deptName.ToString(), textxinx);
                        readShangPinXinXi();
                        departmentModels.Clear();
                        departmentModels = getTrees(0, getDepts());
                        departmentTree.ItemsSource = departmentModels;
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("此商品类别名称已存在，无法修改");
                    }
                }
            }
        }
        /// <summary>
        /// Deletes the selected category only when no row names it as parent. The delete is by
        /// name, and products whose category text matches stay in the product table.
        /// </summary>
        private void dDel_Click(object sender, RoutedEventArgs e)
        {
            if (departmentTree.SelectedItem != null)
            {
                //  Tree.SelectedItem即为正选中的项目，ID、Content均可。
                DepartmentModel stp = (DepartmentModel)departmentTree.SelectedItem;

                // iscunzaixiaji also returns false when the query fails, so a database error here
                // lets the delete go ahead.
                if (iscunzaixiaji(stp.id.ToString()) == false)
                {
                    shanchuLeiBie(stp.deptName.ToString());
                    departmentModels.Clear();
                    departmentModels = getTrees(0, getDepts());
                    departmentTree.ItemsSource = departmentModels;
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("此商品类别名称存在下级目录，无法删除");
                }
            }
        }

        /// <summary>
        /// Adds a category at the same level as the selected node, or a top-level one when nothing
        /// is selected. New rows are stored with isexpand 1. The tree is then rebuilt from getDepts
        /// so that stored expand and selection states are shown.
        /// </summary>
        private void aAddTong_Click(object sender, RoutedEventArgs e)
        {


            if (departmentTree.SelectedItem != null)
            {
                //  Tree.SelectedItem即为正选中的项目，ID、Content均可。
                DepartmentModel stp = (DepartmentModel)departmentTree.SelectedItem;

                string textxinx = Microsoft.VisualBasic.Interaction.InputBox("同级商品类别为:" + stp.deptName.ToString(), "请输入新的商品类别", "", -1, -1);
                if (!textxinx.Trim().Equals(""))
                {
                    if (iscunzai(textxinx) == false)
                    {
                        // The sibling gets the selected node's own parent id, so selecting a root
                        // adds another root under 0.
                        xinjianleibie(textxinx, stp.ParentId.ToString(), "1");
                        departmentModels.Clear();
                        departmentModels = getTrees(0, getDepts());
                        departmentTree.ItemsSource = departmentModels;

                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("此商品类别名称已存在，无法添加");
                    }
                }
            }
            else
            {
                string textxinx = Microsoft.VisualBasic.Interaction.InputBox("", "请输入新的商品类别", "", -1, -1);
                if (!textxinx.Trim().Equals(""))
                {
                    if (iscunzai(textxinx) == false)
                    {
                        xinjianleibie(textxinx, "0", "1");
                        departmentModels.Clear();
                        departmentModels = getTrees(0, getDepts());
                        departmentTree.ItemsSource = departmentModels;


                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("此商品类别名称已存在，无法添加");
                    }
                }
            }

        }

        /// <summary>
        /// Adds a child under the selected node, or a top-level category when nothing is selected.
        /// It applies the same blank and duplicate-name checks as aAddTong_Click.
        /// </summary>
        private void aAddXia_Click(object sender, RoutedEventArgs e)
        {
            if (departmentTree.SelectedItem != null)
            {
                //  Tree.SelectedItem即为正选中的项目，ID、Content均可。
                DepartmentModel stp = (DepartmentModel)departmentTree.SelectedItem;

                string textxinx = Microsoft.VisualBasic.Interaction.InputBox("上级商品类别为:" + stp.deptName.ToString(), "请输入新的商品类别", "", -1, -1);
                if (!textxinx.Trim().Equals(""))
                {
                    if (iscunzai(textxinx) == false)
                    {
                        // The selected node's id becomes the new row's dengji, and getTrees then
                        // nests the new row under that node.
                        xinjianleibie(textxinx, stp.id.ToString(), "1");
                        departmentModels.Clear();
                        departmentModels = getTrees(0, getDepts());
                        departmentTree.ItemsSource = departmentModels;
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("此商品类别名称已存在，无法添加");
                    }
                }

            }
            else
            {
                string textxinx = Microsoft.VisualBasic.Interaction.InputBox("", "请输入新的商品类别", "", -1, -1);
                if (!textxinx.Trim().Equals(""))
                {
                    if (iscunzai(textxinx) == false)
                    {
                        xinjianleibie(textxinx, "0", "1");
                        departmentModels.Clear();
                        departmentModels = getTrees(0, getDepts());
                        departmentTree.ItemsSource = departmentModels;


                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("此商品类别名称已存在，无法添加");
                    }
                }
            }
        }

        /// <summary>
        /// Expands every generated tree item and returns the grid to the full product list with all
        /// ticks cleared.
        /// </summary>
        private void zhankai_Click(object sender, RoutedEventArgs e)
        {
            SetNodeExpandedState(departmentTree, true);
            // XuHao is restored to each product's position in listAll because filtering and
            // queries renumber the shared objects. per_row_checkbox_checked indexes the shown list
            // by XuHao, so stale numbers would tick a different row.
            for(int i=0;i<listAll.Count;i++)
            {
                listAll[i].XuanZe = false;
                listAll[i].XuHao = (i + 1).ToString();
            }
            // Setting null first forces the grid to read the rows again. ShangPinXInXi raises no
            // change notifications, so the changed XuanZe and XuHao values would not show
            // otherwise.
            dataGrid.ItemsSource = null;
            dataGrid.ItemsSource = listAll;
            // With listZhiDing empty, the count tests in the other handlers treat the grid as
            // showing listAll.
            listZhiDing.Clear();
        }

        /// <summary>
        /// Collapses every generated tree item; the grid reset is the same as in zhankai_Click.
        /// </summary>
        private void shousuo_Click(object sender, RoutedEventArgs e)
        {
            SetNodeExpandedState(departmentTree, false);
            for (int i = 0; i < listAll.Count; i++)
            {
                listAll[i].XuanZe = false;
                listAll[i].XuHao = (i + 1).ToString();
            }
            dataGrid.ItemsSource = null;
            dataGrid.ItemsSource = listAll;
            listZhiDing.Clear();
        }

        /// <summary>
        /// Toggles the stored expand state of the selected category, rebuilds the tree and shows
        /// the products of that category and all its descendants.
        /// </summary>
        private void zhankaiz_Click(object sender, RoutedEventArgs e)
        {
            if (zhuangTai == true)
            {
                return;
            }
            if (departmentTree.SelectedItem != null)
            {
                zhuangTai = true;//非常有效防止进行点击
                //  Tree.SelectedItem即为正选中的项目，ID、Content均可。
                DepartmentModel stp = (DepartmentModel)departmentTree.SelectedItem;
                // The subtree is gathered before the tree is rebuilt, while the selected item is
                // still the node that was clicked. It comes from getDepts, so its ids match the
                // stored rows.
                List<DepartmentModel> liebiao = readTree(stp.id, getDepts());
                // A stored 0, a missing row or a read error becomes 1, and any other value becomes
                // 0. zhankaishousuo also makes this name the only selected row.
                if (readzhuangtai(stp.deptName.ToString()).Equals("0"))
                {
                    zhankaishousuo(stp.deptName.ToString(), "1");
                }
                else
                {
                    zhankaishousuo(stp.deptName.ToString(), "0");
                }
            
                // Binding a fresh tree shows the new IsExpanded and IsSelected values; the
                // departmentModels field is not updated here.
                departmentTree.ItemsSource = getTrees(0, getDepts());
                listZhiDing.Clear();
                // Products are matched to the subtree by category name text. XuHao values are left
                // as they were, unlike the renumbering in DepartmentTree_SelectedItemChanged. A
                // product appears once for each subtree node whose name it matches.
                for (int i = 0; i < liebiao.Count; i++)
                {
                    for (int j = 0; j < listAll.Count; j++)
                    {
                        if (liebiao[i].deptName.Equals(listAll[j].ShangPinLeiBie))
                        {
                            listZhiDing.Add(listAll[j]);
                        }
                    }
                }
                dataGrid.ItemsSource = null;
                dataGrid.ItemsSource = listZhiDing;
            }
            // The guard is cleared on both paths, including when nothing was selected.
            zhuangTai = false;
        }

        /// <summary>
        /// Same flow as zhankaiz_Click, except that the selected category is stored collapsed.
        /// </summary>
        private void shousuoz_Click(object sender, RoutedEventArgs e)
        {
            if (zhuangTai == true)
            {
                return;
            }
            if (departmentTree.SelectedItem != null)
            {
                zhuangTai = true;//非常有效防止进行点击
                //  Tree.SelectedItem即为正选中的项目，ID、Content均可。
                DepartmentModel stp = (DepartmentModel)departmentTree.SelectedItem;
                List<DepartmentModel> liebiao = readTree(stp.id, getDepts());
                // Both branches write 0, so whatever the stored state, the node is saved collapsed
                // and marked as the only selected row.
                if (readzhuangtai(stp.deptName.ToString()).Equals("0"))
                {
                    zhankaishousuo(stp.deptName.ToString(), "0");
                }
                else
                {
                    zhankaishousuo(stp.deptName.ToString(), "0");
                }

                departmentTree.ItemsSource = getTrees(0, getDepts());
                listZhiDing.Clear();
                for (int i = 0; i < liebiao.Count; i++)
                {
                    for (int j = 0; j < listAll.Count; j++)
                    {
                        if (liebiao[i].deptName.Equals(listAll[j].ShangPinLeiBie))
                        {
                            listZhiDing.Add(listAll[j]);
                        }
                    }
                }
                dataGrid.ItemsSource = null;
                dataGrid.ItemsSource = listZhiDing;
            }
            zhuangTai = false;
        }

        /// <summary>
        /// Moves keyboard focus to the tree item under the mouse during the preview phase of the
        /// press and marks the press handled.
        /// </summary>
        private void DepartmentTree_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The result is cast with as, so anything that is not a TreeViewItem leaves the press
            // unhandled.
            TreeViewItem treeViewItem = MainClass.VisualUpwardSearch<TreeViewItem>(e.OriginalSource as DependencyObject) as TreeViewItem;
            if (treeViewItem != null)
            {
                treeViewItem.Focus();
                e.Handled = true;
            }
        }
        /// <summary>
        /// 修改商品类别
        /// </summary>
        public void xiugaiLeiBie(String shangpinming, String newshangpinming)
        {
            // Renames a category in the tree table and, in the same command, in every product
            // whose category text equals the old name. Both statements use the same two
            // parameters. Errors are swallowed and nothing is returned.
            try
            {
                using (NpgsqlConnection con = new NpgsqlConnection(MainClass.connString))
                {
                    con.Open();
                    // Npgsql sends the two semicolon-separated statements together. The second
                    // runs even when the first matches no row.
                    string stm = "UPDATE " + MainClass.softShangPinMingTree + " SET shangpinming=@newshangpinming WHERE shangpinming =@shangpinming;" +
                        "UPDATE " + MainClass.softaddProduct + " SET shangpinleibie=@newshangpinming WHERE shangpinleibie=@shangpinming;";
                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(stm, con))
                        {
                            cmd.Parameters.AddWithValue("@shangpinming", shangpinming);
                            cmd.Parameters.AddWithValue("@newshangpinming", newshangpinming);
                            // ExecuteReader runs the statements, and the empty using statement
                            // disposes the reader at once because nothing is read back.
                            using (NpgsqlDataReader rdr = cmd.ExecuteReader()) ;
                        }
                    }
                    catch
                    {

                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Double-clicking a node toggles its stored expand state and rebuilds the tree from
        /// getDepts, so the new state and the selection mark are shown. Without a selection it
        /// returns before any rebuild.
        /// </summary>
        private void DepartmentTree_PreviewMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (departmentTree.SelectedItem != null)
            {
                //  Tree.SelectedItem即为正选中的项目，ID、Content均可。
                DepartmentModel stp = (DepartmentModel)departmentTree.SelectedItem;
                if (readzhuangtai(stp.deptName.ToString()).Equals("0"))
                {

                    zhankaishousuo(stp.deptName.ToString(), "1");

                }
                else
                {
                    zhankaishousuo(stp.deptName.ToString(), "0");
                }
            }
            else
            {
                return;
            }
            departmentTree.ItemsSource = getTrees(0, getDepts());
        }
        /// <summary>
        /// 修改树节点状态
        /// </summary>
        public void zhankaishousuo(String shangpinming, String isexpand)
        {
            // Stores isexpand for the rows named shangpinming and makes those rows the only ones
            // with isselected 1. getDepts reads both columns back, which is how the rebuilt tree
            // reopens at the same node.
            try
            {
                using (NpgsqlConnection con = new NpgsqlConnection(MainClass.connString))
                {
                    con.Open();
                    // This reset runs first and outside the inner try. If it fails, the outer
                    // catch skips the update below as well.
                    using (NpgsqlCommand cmd = new NpgsqlCommand("UPDATE " + MainClass.softShangPinMingTree + " SET  isselected = @isselected;", con))
                    {
                        cmd.Parameters.AddWithValue("@isselected", "0");
                        using (NpgsqlDataReader rdr = cmd.ExecuteReader()) ;
                    }

                    // Rows are found by name, so every row with that name gets the new expand
                    // state and the selection mark.
                    string stm = "UPDATE " + MainClass.softShangPinMingTree + " SET isexpand=@isexpand , isselected = @isselected  WHERE shangpinming =@shangpinming;";
                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(stm, con))
                        {
                            cmd.Parameters.AddWithValue("@shangpinming", shangpinming);
                            cmd.Parameters.AddWithValue("@isexpand", isexpand);
                            cmd.Parameters.AddWithValue("@isselected", "1");
                            using (NpgsqlDataReader rdr = cmd.ExecuteReader()) ;
                        }
                    }
                    catch
                    {

                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// 读取树节点状态
        /// </summary>
        public String readzhuangtai(String shangpinming)
        {
            // Returns the stored isexpand text of the first row with this name. A missing row, a
            // failed query or a failed connection all give 0, which the toggling callers turn into
            // 1.
            try
            {
                using (NpgsqlConnection con = new NpgsqlConnection(MainClass.connString))
                {
                    con.Open();
                    string stm = "SELECT * FROM " + MainClass.softShangPinMingTree + " WHERE shangpinming = @shangpinming;";
                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(stm, con))
                        {
                            cmd.Parameters.AddWithValue("@shangpinming", shangpinming);
                            using (NpgsqlDataReader rdr = cmd.ExecuteReader())
                            {
                                while (rdr.Read())
                                {
                                    // A NULL column reads as an empty string, which the toggling
                                    // callers treat as expanded and turn into 0.
                                    return rdr["isexpand"].ToString();
                                }
                                return "0";
                            }
                        }
                    }
                    catch
                    {
                        return "0";
                    }
                }
            }
            catch
            {
                return "0";
            }
        }

        /// <summary>
        /// 可以用的
        /// </summary>
        /// <returns></returns>
        public bool iscunzai(String shangpinming)
        {
            // Reports whether any category row already has exactly this name; the add and rename
            // handlers refuse the name when it returns true. Errors also give false, so callers go
            // on as if the name were free.
            try
            {
                using (NpgsqlConnection con = new NpgsqlConnection(MainClass.connString))
                {
                    con.Open();
                    string stm = "SELECT * FROM " + MainClass.softShangPinMingTree + " WHERE shangpinming = @shangpinming;";
                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(stm, con))
                        {
                            cmd.Parameters.AddWithValue("@shangpinming", shangpinming);
                            using (NpgsqlDataReader rdr = cmd.ExecuteReader())
                            {
                                while (rdr.Read())
                                {
                                    // One row is enough, so the method returns at the first match.
                                    return true;
                                }
                                return false;
                            }
                        }
                    }
                    catch
                    {
                        return false;
                    }
                }
            }
            catch
            {
                return false;
            }
        }
        public bool iscunzaixiaji(String id)
        {
            // Reports whether any category row has the given id as its parent. It reads the whole
            // table and compares the dengji column with the id as text, so an id of 5 matches a
            // dengji of 5. Errors return false.
            try
            {
                using (NpgsqlConnection con = new NpgsqlConnection(MainClass.connString))
                {
                    con.Open();
                    string stm = "SELECT * FROM " + MainClass.softShangPinMingTree + " ORDER BY id ASC;";
                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(stm, con))
                        {
                            using (NpgsqlDataReader rdr = cmd.ExecuteReader())
                            {
                                while (rdr.Read())
                                {
                                    if (rdr["dengji"].ToString().Equals(id))
                                    {
                                        return true;
                                    }
                                }
                                return false;
                            }
                        }
                    }
                    catch
                    {
                        return false;
                    }
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 删除树状图表中内容
        /// </summary>
        public void shanchuLeiBie(String shangpinming)
        {
            // Deletes every category row with this name. Product rows are not touched, and child
            // rows are not checked here; dDel_Click does that check first.
            try
            {
                using (NpgsqlConnection con = new NpgsqlConnection(MainClass.connString))
                {
                    con.Open();
                    string stm = "DELETE FROM " + MainClass.softShangPinMingTree + " WHERE shangpinming =@shangpinming;";
                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(stm, con))
                        {
                            cmd.Parameters.AddWithValue("@shangpinming", shangpinming);
                            using (NpgsqlDataReader rdr = cmd.ExecuteReader()) ;
                        }
                    }
                    catch
                    {

                    }
                }
            }
            catch
            {

            }
        }





        /// <summary>
        /// 可以用的
        /// </summary>
        /// <returns></returns>
        public bool qujilushu()
        {
            // Returns true when the tree table has at least one row, and false when it is empty or
            // cannot be read.
            int jishu = 0;
            try
            {
                using (NpgsqlConnection con = new NpgsqlConnection(MainClass.connString))
                {
                    con.Open();
                    string stm = "SELECT * FROM " + MainClass.softShangPinMingTree + " ORDER BY id ASC;";
                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(stm, con))
                        {
                            using (NpgsqlDataReader rdr = cmd.ExecuteReader())
                            {
                                while (rdr.Read())
                                {
                                    // Reading stops at the second row, so jishu never exceeds 1
                                    // and the rest of the table is not scanned.
                                    if (jishu > 0)
                                    {
                                        break;
                                    }
                                    jishu = jishu + 1;
                                }


                                if (jishu > 0)
                                {
                                    return true;
                                }

                                return false;
                            }
                        }
                    }
                    catch
                    {
                        return false;
                    }
                }
            }
            catch
            {
                return false;
            }
        }

        public void xinjianleibie(String shangpinming, String dengji, String isexpand)
        {
            // Inserts one category row with the given name, parent id and expand state, all passed
            // as text; id and isselected are not written. Errors are swallowed.
            try
            {
                using (NpgsqlConnection con = new NpgsqlConnection(MainClass.connString))
                {
                    con.Open();
                    string stm = "insert into " + MainClass.softShangPinMingTree + " (shangpinming,dengji,isexpand) values (@shangpinming,@dengji,@isexpand);";
                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(stm, con))
                        {
                            cmd.Parameters.AddWithValue("shangpinming", shangpinming);
                            cmd.Parameters.AddWithValue("dengji", dengji);
                            cmd.Parameters.AddWithValue("isexpand", isexpand);
                            using (NpgsqlDataReader rdr = cmd.ExecuteReader()) ;
                        }
                    }
                    catch
                    {

                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Ticks every product in the list the grid is taken to show. The grid counts as showing
        /// listAll when its row count equals listAll.Count, and listZhiDing otherwise.
        /// </summary>
        private void ckbSelectedAll_Checked(object sender, RoutedEventArgs e)
        {

            if (listAll.Count == dataGrid.Items.Count)
            {
                for (int i = 0; i < listAll.Count; i++)
                {
                    listAll[i].XuanZe = true;
                }
                // Rebinding makes the grid show the new XuanZe values, since the objects send no
                // change notifications.
                dataGrid.ItemsSource = null;
                dataGrid.ItemsSource = listAll;
            }
            else
            {
                for (int i = 0; i < listZhiDing.Count; i++)
                {
                    listZhiDing[i].XuanZe = true;
                }
                dataGrid.ItemsSource = null;
                dataGrid.ItemsSource = listZhiDing;
            }

        }

        /// <summary>
        /// Clears every tick in the list the grid is taken to show, chosen by the same row-count
        /// test as ckbSelectedAll_Checked.
        /// </summary>
        private void ckbSelectedAll_Unchecked(object sender, RoutedEventArgs e)
        {
            if (listAll.Count == dataGrid.Items.Count)
            {
                for (int i = 0; i < listAll.Count; i++)
                {
                    listAll[i].XuanZe = false;
                }
                dataGrid.ItemsSource = null;
                dataGrid.ItemsSource = listAll;
            }
            else
            {
                for (int i = 0; i < listZhiDing.Count; i++)
                {
                    listZhiDing[i].XuanZe = false;
                }
                dataGrid.ItemsSource = null;
                dataGrid.ItemsSource = listZhiDing;
            }
        }


        private void per_row_checkbox_checked(object sender, RoutedEventArgs e)
        {

            // Ticks the current grid row in the list it belongs to. XuHao is the row's 1-based
            // position in that list, so it serves as an index. A missing row, an XuHao that does
            // not parse or an index out of range is ignored by the catch.
            try
            {
                ShangPinXInXi stp = (ShangPinXInXi)this.dataGrid.CurrentItem;
                if (stp == null)
                {
                    return;
                }

                // When the grid row count equals listAll.Count and listZhiDing is not as long as
                // listAll, the grid is taken to show listAll. Otherwise it is taken to show
                // listZhiDing, which the edit, delete and pick handlers also check first.
                if (listAll.Count == dataGrid.Items.Count && listAll.Count != listZhiDing.Count)
                {
                    // Example: after a category filter has numbered listZhiDing 1 to 3, ticking
                    // the row numbered 2 sets listZhiDing[1]. The lists share objects, so the same
                    // tick is also seen through listAll.
                    listAll[int.Parse(stp.XuHao) - 1].XuanZe = true;
                }
                else
                {
                    listZhiDing[int.Parse(stp.XuHao) - 1].XuanZe = true;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Clears the tick of the current grid row, finding it by XuHao exactly as
        /// per_row_checkbox_checked does.
        /// </summary>
        private void per_row_checkbox_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                ShangPinXInXi stp = (ShangPinXInXi)this.dataGrid.CurrentItem;
                if (stp == null)
                {
                    return;
                }
                if (listAll.Count == dataGrid.Items.Count && listAll.Count != listZhiDing.Count)
                {
                    listAll[int.Parse(stp.XuHao) - 1].XuanZe = false;
                }
                else
                {
                    listZhiDing[int.Parse(stp.XuHao) - 1].XuanZe = false;
                }
            }
            catch
            {

            }
        }





        private void CkbSelectedAll_Click(object sender, RoutedEventArgs e)
        {

        }
        /// <summary>
        /// Fills the search-field combo box, loads and binds all products, and restores the query
        /// options saved in config.ini in the working directory.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The combo box is filled only while its text is empty, so loading again does not add
            // the entries twice. The entry order follows the field numbers 1 to 9 in
            // BtnChaXun_Click, which compares the text and not the index.
            if (chaxunkuang.Text.Equals(""))
            {
                chaxunkuang.Items.Add("商品名称");
                chaxunkuang.Items.Add("商品编号");
                chaxunkuang.Items.Add("规格");
                chaxunkuang.Items.Add("性质");
                chaxunkuang.Items.Add("商品类别");
                chaxunkuang.Items.Add("单位");
                chaxunkuang.Items.Add("预设售价");
                chaxunkuang.Items.Add("条形码");
                chaxunkuang.Items.Add("备注");
                chaxunkuang.Text = "商品名称";
            }
            readShangPinXinXi();
            dataGrid.ItemsSource = listAll;
            // Only a saved value of 全部 checks radioQuan; any other value checks radioZhi.
            if(MainClass.ReadIniData("信息", "查全部", "", Directory.GetCurrentDirectory() + "\\config.ini").Trim().Equals("全部"))
            {
                radioQuan.IsChecked = true;
                radioZhi.IsChecked = false;
            }
            else
            {
                radioQuan.IsChecked = false;
                radioZhi.IsChecked = true;
            }
            // The exact-match box is checked only when the saved value is 精确; ChkJQCX_Click writes
            // a different value when the box is cleared.
            if (MainClass.ReadIniData("信息", "精确", "", Directory.GetCurrentDirectory() + "\\config.ini").Trim().Equals("精确"))
            {
                chkJQCX.IsChecked = true;
            }
            else
            {
                chkJQCX.IsChecked = false;
            }
        }
        /// <summary>
        /// 读取商品信息
        /// </summary>
        public void readShangPinXinXi()
        {
            // Reloads every product row into listAll in id order. Each call builds new objects
            // with XuanZe false and XuHao numbered 1, 2, 3…, so earlier ticks and renumbering are
            // dropped. Lists that held the old objects no longer share them with listAll.
            listAll.Clear();
            int jishu = 1;
            try
            {
                using (NpgsqlConnection con = new NpgsqlConnection(MainClass.connString))
                {
                    con.Open();
                    string stm = "SELECT * FROM " + MainClass.softaddProduct + " ORDER BY id ASC;";
                    try
                    {
                        using (NpgsqlCommand cmd = new NpgsqlCommand(stm, con))
                        {
                            using (NpgsqlDataReader rdr = cmd.ExecuteReader())
                            {
                                while (rdr.Read())
                                {
                                    ShangPinXInXi shangPin = new ShangPinXInXi();

                                    shangPin.XuanZe = false;
                                    // Every column is converted with ToString, so NULL becomes an
                                    // empty string and no field is null. The IndexOf and Equals
                                    // calls in the query rely on that.
                                    shangPin.ID = rdr["id"].ToString();
                                    shangPin.XuHao = jishu.ToString();
                                    shangPin.BianHao = rdr["bianhao"].ToString();
                                    shangPin.ShangPinMing = rdr["shangpinming"].ToString();
                                    shangPin.GuiGe = rdr["guige"].ToString();
                                    shangPin.ShangPinLeiBie = rdr["shangpinleibie"].ToString();

                                    shangPin.DanWei = rdr["danwei"].ToString();
                                    shangPin.BeiZhu = rdr["beizhu"].ToString();
                                    shangPin.ChuKuJia = rdr["chukujia"].ToString();
                                    shangPin.XingZhi = rdr["xingzhi"].ToString();
                                    shangPin.TiaoXingMa = rdr["tiaoxingma"].ToString();

                                    listAll.Add(shangPin);
                                    jishu = jishu + 1;
                                }
                            }
                            return;
                        }
                    }
                    catch
                    {
                        // A failure partway through leaves listAll holding the rows read before
                        // it.
                        return;
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        ///查找下级所有 第二个参数传入进来上级的所有信息，第一个为id
        /// </summary>
        public List<DepartmentModel> readTree(int id, List<DepartmentModel> nodes)
        {

            // Returns the node with this id together with all its descendants, as a flat list.
            // fuzhu collects the subtree and querencha holds the rows not yet placed. Example:
            // with ids 1 (parent 0), 2 (parent 1), 3 (parent 2) and 4 (parent 0), asking for id 1
            // gives fuzhu = [1, 2] after the first scan. Row 3 is then found under 2, and the
            // result is [1, 2, 3].
            List<DepartmentModel> fuzhu = new List<DepartmentModel>();
            List<DepartmentModel> querencha = new List<DepartmentModel>();
            // First scan: the node itself and its direct children go into fuzhu, and everything
            // else waits in querencha. If no row has this id, only the direct children are
            // collected.
            for (int i = 0; i < nodes.Count; i++)
            {
                if (nodes[i].id == id)
                {
                    fuzhu.Add(nodes[i]);
                }
                else if (nodes[i].ParentId == id)
                {
                    fuzhu.Add(nodes[i]);
                }
                else
                {
                    querencha.Add(nodes[i]);
                }
            }
            bool quere = false;
            // Repeats until a full pass over fuzhu adds nothing. The for loop reads fuzhu.Count
            // again on each step, so rows added during a pass are scanned in the same pass. A deep
            // chain can therefore be completed in one pass, with the next pass only confirming it.
            while (quere == false)
            {
                for (int i = 0; i < fuzhu.Count; i++)
                {
                    List<int> shanchupos = new List<int>();
                    // Scanning querencha from the end records the matching positions in descending
                    // order.
                    for (int j = querencha.Count - 1; j >= 0; j--)
                    {
                        if (fuzhu[i].id == querencha[j].ParentId)
                        {
                            quere = true;
                            fuzhu.Add(querencha[j]);
                            shanchupos.Add(j);
                        }
                    }
                    for (int k = 0; k < shanchupos.Count; k++)
                    {
                        // Removing the highest recorded position first keeps the lower positions
                        // valid. Remove finds the row by reference because DepartmentModel does
                        // not override Equals, so the matched object itself leaves querencha.
                        querencha.Remove(querencha[shanchupos[k]]);
                    }
                }
                // quere is reset for the next pass, and the loop ends on the first pass that finds
                // no new child.
                if (quere == true)
                {
                    quere = false;
                }
                else
                {
                    break;
                }
            }

            return fuzhu;
        }
       
        /// <summary>
        /// 查找显示按钮
        /// </summary>
        private void DepartmentTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Filters the grid to the products of the selected category and all its descendants,
            // numbering them 1, 2, 3… in listZhiDing. The static guard makes it return at once
            // while another tree handler is running.
            if (zhuangTai == true)
            {
                return;
            }
            if (departmentTree.SelectedItem != null)
            {
                zhuangTai = true;//非常有效防止进行点击
                //  Tree.SelectedItem即为正选中的项目，ID、Content均可。
                DepartmentModel stp = (DepartmentModel)departmentTree.SelectedItem;
                // The subtree is read from the stored rows through getDepts, not from the bound
                // node's Nodes.
                List<DepartmentModel> liebiao =readTree(stp.id, getDepts());
                listZhiDing.Clear();
                int jishu = 1;
                for (int i = 0; i < liebiao.Count; i++)
                {
                    for (int j = 0; j < listAll.Count; j++)
                    {
                        if (liebiao[i].deptName.Equals(listAll[j].ShangPinLeiBie))
                        {

                            // This is the listAll entry itself, not a copy, so listZhiDing holds the same
                            // objects as listAll. Writing XuHao therefore renumbers the shared
                            // product. Until readShangPinXinXi rebuilds listAll, XuHao gives the
                            // position in listZhiDing and not in listAll.
                            ShangPinXInXi shangPin = listAll[j];
                            shangPin.XuHao = jishu.ToString();
                            listZhiDing.Add(shangPin);
                            jishu = jishu + 1;
                        }
                    }
                }
                // The grid is bound to listZhiDing even when it is empty. A category without
                // products therefore shows an empty grid, and BtnChaXun_Click then returns without
                // searching.
                dataGrid.ItemsSource = null;
                dataGrid.ItemsSource = listZhiDing;
            }
            zhuangTai = false;
        }

        /// <summary>
        /// Opens an AddProduct window with argument 0 as a dialog and reloads listAll when it
        /// returns true. The grid shows the reloaded rows only after BtnShuaXin_Click or a query
        /// rebinds it.
        /// </summary>
        private void BtnAddProduct_Click(object sender, RoutedEventArgs e)
        {
            AddProduct xinx = new AddProduct(0);
            if ((bool)xinx.ShowDialog())
            {
                readShangPinXinXi();
                System.Windows.Forms.MessageBox.Show("已成功添加商品，请重新查询或刷新");
            }
        }

        /// <summary>
        /// 点击修改
        /// </summary>
        private void BtnEditProduct_Click(object sender, RoutedEventArgs e)
        {
            // Opens an AddProduct window with argument 1 once for each ticked product, in list
            // order. The list to walk is chosen by three tests that the delete and pick handlers
            // share. listZhiDing is used when it holds as many products as listAll; otherwise
            // listAll, when the grid row count equals listAll.Count; otherwise listZhiDing.
            try
            {
                //若表格中无内容
                if (dataGrid.Items.Count == 0)
                {
                    return;
                }
                if (listAll.Count == listZhiDing.Count && listAll.Count>0)
                {
                    for (int i = 0; i < listZhiDing.Count; i++)
                    {
                        if (listZhiDing[i].XuanZe == true)
                        {
                            // The product's fields reach the window through static MainClass
                            // fields, which are overwritten for each ticked product before its
                            // window opens.
                            MainClass.proudctXuHao = listZhiDing[i].XuHao;
                            MainClass.proudctShangPinMing = listZhiDing[i].ShangPinMing;
                            MainClass.proudctBianHao = listZhiDing[i].BianHao;
                            MainClass.proudctXingZhi = listZhiDing[i].XingZhi;
                            MainClass.proudctShangPinLeiBie = listZhiDing[i].ShangPinLeiBie;
                            MainClass.proudctGuiGe = listZhiDing[i].GuiGe;
                            MainClass.proudctDanWei = listZhiDing[i].DanWei;
                            MainClass.proudctTiaoXingMa = listZhiDing[i].TiaoXingMa;
                            MainClass.proudctChuKuJia = listZhiDing[i].ChuKuJia;
                            MainClass.proudctBeiZhu = listZhiDing[i].BeiZhu;
                            AddProduct xinx = new AddProduct(1);
                            if ((bool)xinx.ShowDialog())
                            {
                                System.Windows.Forms.MessageBox.Show(MainClass.proudctShangPinMing + "已成功修改，请重新查询或刷新");
                            }
                            else
                            {
                                System.Windows.Forms.MessageBox.Show(MainClass.proudctShangPinMing + "修改失败");
                                // A dialog that does not return true stops the loop, so ticked
                                // products after it are not handled.
                                break;
                            }
                        }



                    }
                    //取消选框
                    for (int i = 0; i < listZhiDing.Count; i++)
                    {
                        listZhiDing[i].XuanZe = false;
                    }
                    // listAll is rebuilt with new objects, but listZhiDing is rebound with the
                    // objects it held before, so the two lists share no objects until the next
                    // filter or query.
                    readShangPinXinXi();
                    dataGrid.ItemsSource = null;
                    dataGrid.ItemsSource = listZhiDing;
                }
                else
                {


                    // The grid is taken to show listAll. The reload builds unticked objects, which
                    // drops its ticks, and listZhiDing is emptied.
                    if (listAll.Count == dataGrid.Items.Count)
                    {
                        for (int i = 0; i < listAll.Count; i++)
                        {
                            if (listAll[i].XuanZe == true)
                            {
                                MainClass.proudctXuHao = listAll[i].XuHao;
                                MainClass.proudctShangPinMing = listAll[i].ShangPinMing;
                                MainClass.proudctBianHao = listAll[i].BianHao;
                                MainClass.proudctXingZhi = listAll[i].XingZhi;
                                MainClass.proudctShangPinLeiBie = listAll[i].ShangPinLeiBie;
                                MainClass.proudctGuiGe = listAll[i].GuiGe;
                                MainClass.proudctDanWei = listAll[i].DanWei;
                                MainClass.proudctTiaoXingMa = listAll[i].TiaoXingMa;
                                MainClass.proudctChuKuJia = listAll[i].ChuKuJia;
                                MainClass.proudctBeiZhu = listAll[i].BeiZhu;
                                AddProduct xinx = new AddProduct(1);
                                if ((bool)xinx.ShowDialog())
                                {
                                    System.Windows.Forms.MessageBox.Show(MainClass.proudctShangPinMing + "已成功修改");
                                }
                                else
                                {
                                    System.Windows.Forms.MessageBox.Show(MainClass.proudctShangPinMing + "修改失败");
                                    break;
                                }
                            }
                        }
                        //取消选框
                        readShangPinXinXi();
                        dataGrid.ItemsSource = null;
                        dataGrid.ItemsSource = listAll;
                        listZhiDing.Clear();//清除网格的数据
                    }
                    else
                    {
                        // The grid is taken to show a filtered or queried subset held in
                        // listZhiDing.
                        for (int i = 0; i < listZhiDing.Count; i++)
                        {
                            if (listZhiDing[i].XuanZe == true)
                            {
                                MainClass.proudctXuHao = listZhiDing[i].XuHao;
                                MainClass.proudctShangPinMing = listZhiDing[i].ShangPinMing;
                                MainClass.proudctBianHao = listZhiDing[i].BianHao;
                                MainClass.proudctXingZhi = listZhiDing[i].XingZhi;
                                MainClass.proudctShangPinLeiBie = listZhiDing[i].ShangPinLeiBie;
                                MainClass.proudctGuiGe = listZhiDing[i].GuiGe;
                                MainClass.proudctDanWei = listZhiDing[i].DanWei;
                                MainClass.proudctTiaoXingMa = listZhiDing[i].TiaoXingMa;
                                MainClass.proudctChuKuJia = listZhiDing[i].ChuKuJia;
                                MainClass.proudctBeiZhu = listZhiDing[i].BeiZhu;
                                AddProduct xinx = new AddProduct(1);
                                if ((bool)xinx.ShowDialog())
                                {
                                    System.Windows.Forms.MessageBox.Show(MainClass.proudctShangPinMing + "已成功修改，请重新查询或刷新");
                                }
                                else
                                {
                                    System.Windows.Forms.MessageBox.Show(MainClass.proudctShangPinMing + "修改失败");
                                    break;
                                }
                            }

                        }
                        //取消选框
                        for (int i = 0; i < listZhiDing.Count; i++)
                        {
                            listZhiDing[i].XuanZe = false;
                        }
                        readShangPinXinXi();
                        dataGrid.ItemsSource = null;
                        dataGrid.ItemsSource = listZhiDing;
                    }
                }

            }
            catch
            {

            }

        }

        /// <summary>
        /// 查询安按钮
        /// </summary>
        private void BtnChaXun_Click(object sender, RoutedEventArgs e)
        {
            // Searches one field of the products and shows the matches, numbered from 1, in
            // listZhiDing. An empty grid makes it return at once.
            if (dataGrid.Items.Count == 0)
            {
                return;
            }
            listAllCha.Clear();
            int xiaxaun = 0;
            // The combo text picks the field: 1 ShangPinMing, 2 BianHao, 3 GuiGe, 4 XingZhi, 5
            // ShangPinLeiBie, 6 DanWei, 7 ChuKuJia, 8 TiaoXingMa, 9 BeiZhu. Text that matches none
            // leaves 0, so no product matches and the no-result message appears.
            if (chaxunkuang.Text.Equals("商品名称"))
            {
                xiaxaun = 1;
            }
            else if (chaxunkuang.Text.Equals("商品编号"))
            {
                xiaxaun = 2;
            }
            else if (chaxunkuang.Text.Equals("规格"))
            {
                xiaxaun = 3;
            }
            else if (chaxunkuang.Text.Equals("性质"))
            {
                xiaxaun = 4;
            }
            else if (chaxunkuang.Text.Equals("商品类别"))
            {
                xiaxaun = 5;
            }
            else if (chaxunkuang.Text.Equals("单位"))
            {
                xiaxaun = 6;
            }
            else if (chaxunkuang.Text.Equals("预设售价"))
            {
                xiaxaun = 7;
            } else if (chaxunkuang.Text.Equals("条形码"))
            {
                xiaxaun = 8;
            }
            else if (chaxunkuang.Text.Equals("备注"))
            {
                xiaxaun = 9;
            }

            // The condition is trimmed, but field values are compared as stored, so an exact
            // search cannot match a value with leading or trailing spaces.
            String chaTiaoJians = chaTiaoJian.Text.Trim();
            if (chaTiaoJians.Equals(""))
            {
                System.Windows.Forms.MessageBox.Show("查询条件不能为空");
                chaTiaoJian.Focus();
                return;
            }
            bool querencha = false;
            // querencha true means a substring search with IndexOf, and false means a whole-value
            // Equals; both are case-sensitive.
            if (chkJQCX.IsChecked != true)//模糊查询
            {
                querencha = true;
            }
            else
            {
                querencha = false;
            }
            //判断全查或指定
            if (radioZhi.IsChecked==true)
            {
                //判断是全查还是指定
                if (listAll.Count == listZhiDing.Count && listAll.Count > 0)
                {
                    
                    // listZhiDing is searched when it holds as many products as listAll, the same
                    // first test the edit, delete and pick handlers use.
                    for (int i = 0; i < listZhiDing.Count; i++)//指向地址
                    {
                        if (xiaxaun == 1)
                        {
                            if (querencha == true)
                            {
                                // Substring example: the condition 12 matches the names A12 and
                                // 123 but not 1-2.
                                if (listZhiDing[i].ShangPinMing.IndexOf(chaTiaoJians) != -1)
                                {
                                    listAllCha.Add(listZhiDing[i]);
                                }
                            }
                            else
                            {
                                // Exact example: the condition 12 matches only a value of exactly
                                // 12.
                                if (listZhiDing[i].ShangPinMing.Equals(chaTiaoJians))
                                {
                                    listAllCha.Add(listZhiDing[i]);
                                }
                            }
                        }
                        else if (xiaxaun == 2)
                        {
                            if (querencha == true)
                            {
                                if (listZhiDing[i].BianHao.IndexOf(chaTiaoJians) != -1)
                                {
                                    listAllCha.Add(listZhiDing[i]);
                                }
                            }
                            else
                            {
                                if (listZhiDing[i].BianHao.Equals(chaTiaoJians))
                                {
                                    listAllCha.Add(listZhiDing[i]);
                                }
                            }
                        }
                        else if (xiaxaun == 3)
                        {
                            if (querencha == true)
                            {
                                if (listZhiDing[i].GuiGe.IndexOf(chaTiaoJians) != -1)
                                {
                                    listAllCha.Add(listZhiDing[i]);
                                }
                            }
                            else
                            {
                                if (listZhiDing[i].GuiGe.Equals(chaTiaoJians))
                                {
                                    listAllCha.Add(listZhiDing[i]);
                                }
                            }
                        }
                        else if (xiaxaun == 4)
                        {
                            if (querencha == true)
                            {
                                if (listZhiDing[i].XingZhi.IndexOf(chaTiaoJians) != -1)
                                {
                                    listAllCha.Add(listZhiDing[i]);
                                }
                            }
                            else
                            {
                                if (listZhiDing[i].XingZhi.Equals(chaTiaoJians))
                                {
                                    listAllCha.Add(listZhiDing[i]);
                                }
                            }
                        }
                        else if (xiaxaun == 5)
                        {
                            if (querencha == true)
                            {
                                if (listZhiDing[i].ShangPinLeiBie.IndexOf(chaTiaoJians) != -1)
                                {
                                    listAllCha.Add(listZhiDing[i]);
                                }
                            }
                            else
                            {
                                if (listZhiDing[i].ShangPinLeiBie.Equals(chaTiaoJians))
                                {
                                    listAllCha.Add(listZhiDing[i]);
                                }
                            }
                        }
                        else if (xiaxaun == 6)
                        {
                            if (querencha == true)
                            {
                                if (listZhiDing[i].DanWei.IndexOf(chaTiaoJians) != -1)
                                {
                                    listAllCha.Add(listZhiDing[i]);
                                }
                            }
                            else
                            {
                                if (listZhiDing[i].DanWei.Equals(chaTiaoJians))
                                {
                                    listAllCha.Add(listZhiDing[i]);
                                }
                            }
                        }
                        else if (xiaxaun == 7)
                        {
                            if (querencha == true)
                            {
                                if (listZhiDing[i].ChuKuJia.IndexOf(chaTiaoJians) != -1)
                                {
                                    listAllCha.Add(listZhiDing[i]);
                                }
                            }
                            else
                            {
                                if (listZhiDing[i].ChuKuJia.Equals(chaTiaoJians))
                                {
                                    listAllCha.Add(listZhiDing[i]);
                                }
                            }
                        }
                        else if (xiaxaun == 8)
                        {
                            if (querencha == true)
                            {
                                if (listZhiDing[i].TiaoXingMa.IndexOf(chaTiaoJians) != -1)
                                {
                                    listAllCha.Add(listZhiDing[i]);
                                }
                            }
                            else
                            {
                                if (listZhiDing[i].TiaoXingMa.Equals(chaTiaoJians))
                                {
                                    listAllCha.Add(listZhiDing[i]);
                                }
                            }
                        }
                        else if (xiaxaun == 9)
                        {
                            if (querencha == true)
                            {
                                if (listZhiDing[i].BeiZhu.IndexOf(chaTiaoJians) != -1)
                                {
                                    listAllCha.Add(listZhiDing[i]);
                                }
                            }
                            else
                            {
                                if (listZhiDing[i].BeiZhu.Equals(chaTiaoJians))
                                {
                                    listAllCha.Add(listZhiDing[i]);
                                }
                            }
                        }

                    }
                }
                else if (listAll.Count == dataGrid.Items.Count)
                {
                    // The grid row count equals listAll.Count, so the whole of listAll is
                    // searched.
                    for (int i = 0; i < listAll.Count; i++)//指向地址
                    {
                        if (xiaxaun == 1)
                        {
                            if (querencha == true)
                            {
                                if (listAll[i].ShangPinMing.IndexOf(chaTiaoJians) != -1)
                                {
                                    listAllCha.Add(listAll[i]);
                                }
                            }
                            else
                            {
                                if (listAll[i].ShangPinMing.Equals(chaTiaoJians))
                                {
                                    listAllCha.Add(listAll[i]);
                                }
                            }
                        }
                        else if (xiaxaun == 2)
                        {
                            if (querencha == true)
                            {
                                if (listAll[i].BianHao.IndexOf(chaTiaoJians) != -1)
                                {
                                    listAllCha.Add(listAll[i]);
                                }
                            }
                            else
                            {
                                if (listAll[i].BianHao.Equals(chaTiaoJians))
                                {
                                    listAllCha.Add(listAll[i]);
                                }
                            }
                        }
                        else if (xiaxaun == 3)
                        {
                            if (querencha == true)
                            {
                                if (listAll[i].GuiGe.IndexOf(chaTiaoJians) != -1)
                                {
                                    listAllCha.Add(listAll[i]);
                                }
                            }
                            else
                            {
                                if (listAll[i].GuiGe.Equals(chaTiaoJians))
                                {
                                    listAllCha.Add(listAll[i]);
                                }
                            }
                        }
                        else if (xiaxaun == 4)
                        {
                            if (querencha == true)
                            {
                                if (listAll[i].XingZhi.IndexOf(chaTiaoJians) != -1)
                                {
                                    listAllCha.Add(listAll[i]);
                                }
                            }
                            else
                            {
                                if (listAll[i].XingZhi.Equals(chaTiaoJians))
                                {
                                    listAllCha.Add(listAll[i]);
                                }
                            }
                        }
                        else if (xiaxaun == 5)
                        {
                            if (querencha == true)
                            {
                                if (listAll[i].ShangPinLeiBie.IndexOf(chaTiaoJians) != -1)
                                {
                                    listAllCha.Add(listAll[i]);
                                }
                            }
                            else
                            {
                                if (listAll[i].ShangPinLeiBie.Equals(chaTiaoJians))
                                {
                                    listAllCha.Add(listAll[i]);
                                }
                            }
                        }
                        else if (xiaxaun == 6)
                        {
                            if (querencha == true)
                            {
                                if (listAll[i].DanWei.IndexOf(chaTiaoJians) != -1)
                                {
                                    listAllCha.Add(listAll[i]);
                                }
                            }
                            else
                            {
                                if (listAll[i].DanWei.Equals(chaTiaoJians))
                                {
                                    listAllCha.Add(listAll[i]);
                                }
                            }
                        }
                        else if (xiaxaun == 7)
                        {
                            if (querencha == true)
                            {
                                if (listAll[i].ChuKuJia.IndexOf(chaTiaoJians) != -1)
                                {
                                    listAllCha.Add(listAll[i]);
                                }
                            }
                            else
                            {
                                if (listAll[i].ChuKuJia.Equals(chaTiaoJians))
                                {
                                    listAllCha.Add(listAll[i]);
                                }
                            }
                        }
                        else if (xiaxaun == 8)
                        {
                            if (querencha == true)
                            {
                                if (listAll[i].TiaoXingMa.IndexOf(chaTiaoJians) != -1)
                                {
                                    listAllCha.Add(listAll[i]);
                                }
                            }
                            else
                            {
                                if (listAll[i].TiaoXingMa.Equals(chaTiaoJians))
                                {
                                    listAllCha.Add(listAll[i]);
                                }
                            }
                        }
                        else if (xiaxaun == 9)
                        {
                            if (querencha == true)
                            {
                                if (listAll[i].BeiZhu.IndexOf(chaTiaoJians) != -1)
                                {
                                    listAllCha.Add(listAll[i]);
                                }
                            }
                            else
                            {
                                if (listAll[i].BeiZhu.Equals(chaTiaoJians))
                                {
                                    listAllCha.Add(listAll[i]);
                                }
                            }
                        }

                    }
                }
                else
                {
                    // Otherwise the grid is taken to show listZhiDing, and only its products are
                    // searched.
                    for (int i = 0; i < listZhiDing.Count; i++)//指向地址
                    {
                        if (xiaxaun == 1)
                        {
                            if (querencha == true)
                            {
                                if (listZhiDing[i].ShangPinMing.IndexOf(chaTiaoJians) != -1)
                                {
                                    listAllCha.Add(listZhiDing[i]);
                                }
                            }
                            else
                            {
                                if (listZhiDing[i].ShangPinMing.Equals(chaTiaoJians))
                                {
                                    listAllCha.Add(listZhiDing[i]);
                                }
                            }
                        }
                        else if (xiaxaun == 2)
                        {
                            if (querencha == true)
                            {
                                if (listZhiDing[i].BianHao.IndexOf(chaTiaoJians) != -1)
                                {
                                    listAllCha.Add(listZhiDing[i]);
                                }
                            }
                            else
                            {
                                if (listZhiDing[i].BianHao.Equals(chaTiaoJians))
                                {
                                    listAllCha.Add(listZhiDing[i]);
                                }
                            }
                        }
                        else if (xiaxaun == 3)
                        {
                            if (querencha == true)
                            {
                                if (listZhiDing[i].GuiGe.IndexOf(chaTiaoJians) != -1)
                                {
                                    listAllCha.Add(listZhiDing[i]);
                                }
                            }
                            else
                            {
                                if (listZhiDing[i].GuiGe.Equals(chaTiaoJians))
                                {
                                    listAllCha.Add(listZhiDing[i]);
                                }
                            }
                        }
                        else if (xiaxaun == 4)
                        {
                            if (querencha == true)
                            {
                                if (listZhiDing[i].XingZhi.IndexOf(chaTiaoJians) != -1)
                                {
                                    listAllCha.Add(listZhiDing[i]);
                                }
                            }
                            else
                            {
                                if (listZhiDing[i].XingZhi.Equals(chaTiaoJians))
                                {
                                    listAllCha.Add(listZhiDing[i]);
                                }
                            }
                        }
                        else if (xiaxaun == 5)
                        {
                            if (querencha == true)
                            {
                                if (listZhiDing[i].ShangPinLeiBie.IndexOf(chaTiaoJians) != -1)
                                {
                                    listAllCha.Add(listZhiDing[i]);
                                }
                            }
                            else
                            {
                                if (listZhiDing[i].ShangPinLeiBie.Equals(chaTiaoJians))
                                {
                                    listAllCha.Add(listZhiDing[i]);
                                }
                            }
                        }
                        else if (xiaxaun == 6)
                        {
                            if (querencha == true)
                            {
                                if (listZhiDing[i].DanWei.IndexOf(chaTiaoJians) != -1)
                                {
                                    listAllCha.Add(listZhiDing[i]);
                                }
                            }
                            else
                            {
                                if (listZhiDing[i].DanWei.Equals(chaTiaoJians))
                                {
                                    listAllCha.Add(listZhiDing[i]);
                                }
                            }
                        }
                        else if (xiaxaun == 7)
                        {
                            if (querencha == true)
                            {
                                if (listZhiDing[i].ChuKuJia.IndexOf(chaTiaoJians) != -1)
                                {
                                    listAllCha.Add(listZhiDing[i]);
                                }
                            }
                            else
                            {
                                if (listZhiDing[i].ChuKuJia.Equals(chaTiaoJians))
                                {
                                    listAllCha.Add(listZhiDing[i]);
                                }
                            }
                        }
                        else if (xiaxaun == 8)
                        {
                            if (querencha == true)
                            {
                                if (listZhiDing[i].TiaoXingMa.IndexOf(chaTiaoJians) != -1)
                                {
                                    listAllCha.Add(listZhiDing[i]);
                                }
                            }
                            else
                            {
                                if (listZhiDing[i].TiaoXingMa.Equals(chaTiaoJians))
                                {
                                    listAllCha.Add(listZhiDing[i]);
                                }
                            }
                        }
                        else if (xiaxaun == 9)
                        {
                            if (querencha == true)
                            {
                                if (listZhiDing[i].BeiZhu.IndexOf(chaTiaoJians) != -1)
                                {
                                    listAllCha.Add(listZhiDing[i]);
                                }
                            }
                            else
                            {
                                if (listZhiDing[i].BeiZhu.Equals(chaTiaoJians))
                                {
                                    listAllCha.Add(listZhiDing[i]);
                                }
                            }
                        }

                    }
                }
            }else
            {
                //判断是全查还是指定
              
                    for (int i = 0; i < listAll.Count; i++)//指向地址
                    {
                        // With radioZhi not checked, listAll is searched whatever the grid
                        // currently shows.
                        if (xiaxaun == 1)
                        {
                            if (querencha == true)
                            {
                                if (listAll[i].ShangPinMing.IndexOf(chaTiaoJians) != -1)
                                {
                                    listAllCha.Add(listAll[i]);
                                }
                            }
                            else
                            {
                                if (listAll[i].ShangPinMing.Equals(chaTiaoJians))
                                {
                                    listAllCha.Add(listAll[i]);
                                }
                            }
                        }
                        else if (xiaxaun == 2)
                        {
                            if (querencha == true)
                            {
                                if (listAll[i].BianHao.IndexOf(chaTiaoJians) != -1)
                                {
                                    listAllCha.Add(listAll[i]);
                                }
                            }
                            else
                            {
                                if (listAll[i].BianHao.Equals(chaTiaoJians))
                                {
                                    listAllCha.Add(listAll[i]);
                                }
                            }
                        }
                        else if (xiaxaun == 3)
                        {
                            if (querencha == true)
                            {
                                if (listAll[i].GuiGe.IndexOf(chaTiaoJians) != -1)
                                {
                                    listAllCha.Add(listAll[i]);
                                }
                            }
                            else
                            {
                                if (listAll[i].GuiGe.Equals(chaTiaoJians))
                                {
                                    listAllCha.Add(listAll[i]);
                                }
                            }
                        }
                        else if (xiaxaun == 4)
                        {
                            if (querencha == true)
                            {
                                if (listAll[i].XingZhi.IndexOf(chaTiaoJians) != -1)
                                {
                                    listAllCha.Add(listAll[i]);
                                }
                            }
                            else
                            {
                                if (listAll[i].XingZhi.Equals(chaTiaoJians))
                                {
                                    listAllCha.Add(listAll[i]);
                                }
                            }
                        }
                        else if (xiaxaun == 5)
                        {
                            if (querencha == true)
                            {
                                if (listAll[i].ShangPinLeiBie.IndexOf(chaTiaoJians) != -1)
                                {
                                    listAllCha.Add(listAll[i]);
                                }
                            }
                            else
                            {
                                if (listAll[i].ShangPinLeiBie.Equals(chaTiaoJians))
                                {
                                    listAllCha.Add(listAll[i]);
                                }
                            }
                        }
                        else if (xiaxaun == 6)
                        {
                            if (querencha == true)
                            {
                                if (listAll[i].DanWei.IndexOf(chaTiaoJians) != -1)
                                {
                                    listAllCha.Add(listAll[i]);
                                }
                            }
                            else
                            {
                                if (listAll[i].DanWei.Equals(chaTiaoJians))
                                {
                                    listAllCha.Add(listAll[i]);
                                }
                            }
                        }
                        else if (xiaxaun == 7)
                        {
                            if (querencha == true)
                            {
                                if (listAll[i].ChuKuJia.IndexOf(chaTiaoJians) != -1)
                                {
                                    listAllCha.Add(listAll[i]);
                                }
                            }
                            else
                            {
                                if (listAll[i].ChuKuJia.Equals(chaTiaoJians))
                                {
                                    listAllCha.Add(listAll[i]);
                                }
                            }
                        }
                        else if (xiaxaun == 8)
                        {
                            if (querencha == true)
                            {
                                if (listAll[i].TiaoXingMa.IndexOf(chaTiaoJians) != -1)
                                {
                                    listAllCha.Add(listAll[i]);
                                }
                            }
                            else
                            {
                                if (listAll[i].TiaoXingMa.Equals(chaTiaoJians))
                                {
                                    listAllCha.Add(listAll[i]);
                                }
                            }
                        }
                        else if (xiaxaun == 9)
                        {
                            if (querencha == true)
                            {
                                if (listAll[i].BeiZhu.IndexOf(chaTiaoJians) != -1)
                                {
                                    listAllCha.Add(listAll[i]);
                                }
                            }
                            else
                            {
                                if (listAll[i].BeiZhu.Equals(chaTiaoJians))
                                {
                                    listAllCha.Add(listAll[i]);
                                }
                            }
                        }

                    }
             
            }

            // When nothing matches, the grid and listZhiDing keep their previous contents.
            if (listAllCha.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show("没有符合的查询结果");
                return;
            }
            // The matches become the new listZhiDing, numbered from 1. They are the listAll
            // objects themselves, so their XuHao in listAll is renumbered too, until
            // zhankai_Click, shousuo_Click or readShangPinXinXi numbers them by listAll position
            // again.
            listZhiDing.Clear();
            int jishu = 1;
            for (int i = 0; i < listAllCha.Count; i++)
            {
                
                ShangPinXInXi shangPin = listAllCha[i];
                shangPin.XuHao = jishu.ToString();
                listZhiDing.Add(shangPin);
                jishu = jishu + 1;
            }
            // The scratch list is emptied, while listZhiDing keeps its own references.
            listAllCha.Clear();
            dataGrid.ItemsSource = null;
            dataGrid.ItemsSource = listZhiDing;
        }
        /// <summary>
        /// 刷新按钮
        /// </summary>
        private void BtnShuaXin_Click(object sender, RoutedEventArgs e)
        {
           // Reloads and shows all products. listZhiDing is left as it was; the grid row count now
           // equals listAll.Count, so the other handlers treat the grid as showing listAll unless
           // listZhiDing is just as long.
           readShangPinXinXi();
            dataGrid.ItemsSource = null;
            dataGrid.ItemsSource = listAll;
        }


        /// <summary>
        ///  删除商品信息
        /// </summary>
        private void BtnDelectProduct_Click(object sender, RoutedEventArgs e)
        {
            // After a confirmation, deletes each ticked product by id, choosing the list with the
            // same three tests as BtnEditProduct_Click.
            try
            {
                //若表格中无内容
                if (dataGrid.Items.Count == 0)
                {
                    return;
                }
                // Only Cancel aborts the delete.
                if (System.Windows.Forms.MessageBox.Show("删除记录无法恢复，确定要进行删除操作吗？", "温馨提示", System.Windows.Forms.MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.Cancel)
                {
                    return;
                }
                if (listAll.Count == listZhiDing.Count && listAll.Count > 0)
                {
                    for (int i = 0; i < listZhiDing.Count; i++)
                    {
                        if (listZhiDing[i].XuanZe == true)
                        {
                            // ID is parsed with int.Parse. A value that does not parse throws into
                            // the outer catch, which ends the handler without a reload: deletions
                            // made so far stay done and later ones are not made.
                            shanchushangpin(int.Parse(listZhiDing[i].ID));
                        }
                    }
                    //取消选框
                    for (int i = 0; i < listZhiDing.Count; i++)
                    {
                        listZhiDing[i].XuanZe = false;
                    }
                    // The reload removes the deleted rows from listAll. listZhiDing, rebound
                    // below, still holds the objects it had before the reload.
                    readShangPinXinXi();
                    dataGrid.ItemsSource = null;
                    dataGrid.ItemsSource = listZhiDing;
                }
                else
                {
                    if (listAll.Count == dataGrid.Items.Count)
                    {
                        for (int i = 0; i < listAll.Count; i++)
                        {
                            if (listAll[i].XuanZe == true)
                            {
                                shanchushangpin(int.Parse(listAll[i].ID));
                            }
                        }
                        readShangPinXinXi();
                        dataGrid.ItemsSource = null;
                        dataGrid.ItemsSource = listAll;
                        listZhiDing.Clear();//清除网格的数据
                    }
                    else
                    {
                        for (int i = 0; i < listZhiDing.Count; i++)
                        {
                            if (listZhiDing[i].XuanZe == true)
                            {
                                shanchushangpin(int.Parse(listZhiDing[i].ID));
                            }
                        }
                        //取消选框
                        for (int i = 0; i < listZhiDing.Count; i++)
                        {
                            listZhiDing[i].XuanZe = false;
                        }
                        readShangPinXinXi();
                        dataGrid.ItemsSource = null;
                        dataGrid.ItemsSource = listZhiDing;
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        ///  删除商品信息
        /// </summary>
        public bool shanchushangpin(int id)
        {
            // Deletes the product row with this id. Returns true once the command has run, even
            // when no row had that id, and false on any exception.
            try
            {
                using (NpgsqlConnection con = new NpgsqlConnection(MainClass.connString))
                {
                    con.Open();
                    using (NpgsqlCommand cmd = new NpgsqlCommand("delete from " + MainClass.softaddProduct + " where id=@id;", con))
                    {
                        cmd.Parameters.AddWithValue("@id", id);
                        using (NpgsqlDataReader rdr = cmd.ExecuteReader()) ;
                    }
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        ///  选择按钮
        /// </summary>
        private void BtnXuanZe_Click(object sender, RoutedEventArgs e)
        {
            // Hands the ticked products to the caller through nine MainClass lists, then closes
            // the window. The lists are emptied first, so nothing from an earlier pick remains.
            MainClass.proudctShangPinMingM.Clear();
            MainClass.proudctBianHaoM.Clear();
            MainClass.proudctXingZhiM.Clear();
            MainClass.proudctShangPinLeiBieM.Clear();
            MainClass.proudctGuiGeM.Clear();
            MainClass.proudctDanWeiM.Clear();
            MainClass.proudctTiaoXingMaM.Clear();
            MainClass.proudctChuKuJiaM.Clear();
            MainClass.proudctBeiZhuM.Clear();
            // In mode 0 the window closes with the lists empty and nothing picked.
            if (mValue == 0)
            {

                this.DialogResult = true;
                return;
            }


            if (listAll.Count == listZhiDing.Count && listAll.Count > 0)
            {
                for (int i = 0; i < listZhiDing.Count; i++)
                {
                    if (listZhiDing[i].XuanZe == true)
                    {
                        // The nine lists are filled in step, so index k of each list describes the
                        // same product.
                        MainClass.proudctShangPinMingM.Add(listZhiDing[i].ShangPinMing);
                        MainClass.proudctBianHaoM.Add(listZhiDing[i].BianHao);
                        MainClass.proudctXingZhiM.Add(listZhiDing[i].XingZhi);
                        MainClass.proudctShangPinLeiBieM.Add(listZhiDing[i].ShangPinLeiBie);
                        MainClass.proudctGuiGeM.Add(listZhiDing[i].GuiGe);
                        MainClass.proudctDanWeiM.Add(listZhiDing[i].DanWei);
                        MainClass.proudctTiaoXingMaM.Add(listZhiDing[i].TiaoXingMa);
                        MainClass.proudctChuKuJiaM.Add(listZhiDing[i].ChuKuJia);
                        MainClass.proudctBeiZhuM.Add(listZhiDing[i].BeiZhu);
                    }


                }


            }
            else
            {
                if (listAll.Count == dataGrid.Items.Count)
                {
                    for (int i = 0; i < listAll.Count; i++)
                    {
                        if (listAll[i].XuanZe == true)
                        {
                            MainClass.proudctShangPinMingM.Add(listAll[i].ShangPinMing);
                            MainClass.proudctBianHaoM.Add(listAll[i].BianHao);
                            MainClass.proudctXingZhiM.Add(listAll[i].XingZhi);
                            MainClass.proudctShangPinLeiBieM.Add(listAll[i].ShangPinLeiBie);
                            MainClass.proudctGuiGeM.Add(listAll[i].GuiGe);
                            MainClass.proudctDanWeiM.Add(listAll[i].DanWei);
                            MainClass.proudctTiaoXingMaM.Add(listAll[i].TiaoXingMa);
                            MainClass.proudctChuKuJiaM.Add(listAll[i].ChuKuJia);
                            MainClass.proudctBeiZhuM.Add(listAll[i].BeiZhu);
                        }
                    }


                }
                else
                {
                    for (int i = 0; i < listZhiDing.Count; i++)
                    {
                        if (listZhiDing[i].XuanZe == true)
                        {
                            MainClass.proudctShangPinMingM.Add(listZhiDing[i].ShangPinMing);
                            MainClass.proudctBianHaoM.Add(listZhiDing[i].BianHao);
                            MainClass.proudctXingZhiM.Add(listZhiDing[i].XingZhi);
                            MainClass.proudctShangPinLeiBieM.Add(listZhiDing[i].ShangPinLeiBie);
                            MainClass.proudctGuiGeM.Add(listZhiDing[i].GuiGe);
                            MainClass.proudctDanWeiM.Add(listZhiDing[i].DanWei);
                            MainClass.proudctTiaoXingMaM.Add(listZhiDing[i].TiaoXingMa);
                            MainClass.proudctChuKuJiaM.Add(listZhiDing[i].ChuKuJia);
                            MainClass.proudctBeiZhuM.Add(listZhiDing[i].BeiZhu);
                        }
                    }

                }
            }
            // DialogResult true closes the window even when nothing was ticked; the caller then
            // finds the lists empty.
            this.DialogResult = true;//结束当前的回话
        }

        /// <summary>
        /// Double-clicking a row picks just that product and closes the window. In mode 0 it closes
        /// with nothing picked, as BtnXuanZe_Click does.
        /// </summary>
        private void DataGrid_PreviewMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            MainClass.proudctShangPinMingM.Clear();
            MainClass.proudctBianHaoM.Clear();
            MainClass.proudctXingZhiM.Clear();
            MainClass.proudctShangPinLeiBieM.Clear();
            MainClass.proudctGuiGeM.Clear();
            MainClass.proudctDanWeiM.Clear();
            MainClass.proudctTiaoXingMaM.Clear();
            MainClass.proudctChuKuJiaM.Clear();
            MainClass.proudctBeiZhuM.Clear();
            if (mValue == 0)
            {

                this.DialogResult = true;
                return;
            }

            // When MainClass.GetElementFromPoint returns null for the click position, the
            // selection is cleared and the window stays open.
            if (MainClass.GetElementFromPoint(sender as System.Windows.Controls.ItemsControl, e.GetPosition(sender as System.Windows.Controls.ItemsControl)) != null)
            {
                // SelectedIndex is -1 when no row is selected, so such a double-click leaves the
                // window open with the lists empty.
                if (this.dataGrid.SelectedIndex > -1 && dataGrid.Items.Count > 0)
                {
                    ShangPinXInXi stp = (ShangPinXInXi)dataGrid.SelectedItem;
                    MainClass.proudctShangPinMingM.Add(stp.ShangPinMing);
                    MainClass.proudctBianHaoM.Add(stp.BianHao);
                    MainClass.proudctXingZhiM.Add(stp.XingZhi);
                    MainClass.proudctShangPinLeiBieM.Add(stp.ShangPinLeiBie);
                    MainClass.proudctGuiGeM.Add(stp.GuiGe);
                    MainClass.proudctDanWeiM.Add(stp.DanWei);
                    MainClass.proudctTiaoXingMaM.Add(stp.TiaoXingMa);
                    MainClass.proudctChuKuJiaM.Add(stp.ChuKuJia);
                    MainClass.proudctBeiZhuM.Add(stp.BeiZhu);
                    this.DialogResult = true;//结束当前的回话
                }
            }
            else
            {
                this.dataGrid.UnselectAll();
            }
        }

        private void RadioQuan_Click(object sender, RoutedEventArgs e)
        {
            // Saves radioQuan as the query option under the key that Window_Loaded reads on the
            // next load.
            MainClass.WriteIniData("信息", "查全部", "全部", Directory.GetCurrentDirectory() + "\\config.ini");
        }

        private void RadioZhi_Click(object sender, RoutedEventArgs e)
        {
            // Saves radioZhi as the query option; Window_Loaded checks radioZhi for any saved
            // value other than 全部.
            MainClass.WriteIniData("信息", "查全部", "指定", Directory.GetCurrentDirectory() + "\\config.ini");
        }

        private void ChkJQCX_Click(object sender, RoutedEventArgs e)
        {
            // Saves exact or substring matching under the key Window_Loaded reads; only the exact
            // value checks the box when the window loads.
            if(chkJQCX.IsChecked == true)
            {
                MainClass.WriteIniData("信息", "精确", "精确", Directory.GetCurrentDirectory() + "\\config.ini");
            }
            else
            {
                MainClass.WriteIniData("信息", "精确", "模糊", Directory.GetCurrentDirectory() + "\\config.ini");
            }
        }

        /// <summary>
        /// 商品信息
        /// </summary>
        public class ShangPinXInXi
        {
            /// <summary>
            /// Plain holder for one product row; it raises no change notifications, which is why
            /// the handlers rebind the grid after changing it. ID is the database id, kept as text
            /// and parsed back to int when the product is deleted.
            /// </summary>
            public string ID
            {
                get;
                set;
            }

            /// <summary>
            /// Tick state of the row's check box; the edit, delete and pick handlers act on the
            /// products where it is true.
            /// </summary>
            public bool XuanZe
            {
                get;
                set;
            }

            /// <summary>
            /// 1-based position of the product in a list, as text, used by the per-row check box
            /// handlers as an index. Filters and queries renumber it by position in listZhiDing,
            /// while zhankai_Click, shousuo_Click and readShangPinXinXi number it by position in
            /// listAll.
            /// </summary>
            public string XuHao
            {
                get;
                set;
            }

            public string BianHao
            {
                get;
                set;
            }

            public string ShangPinMing
            {
                get;
                set;
            }

            public string GuiGe
            {
                get;
                set;
            }

            /// <summary>
            /// Category name as text. Tree filters and category renames match products to tree
            /// nodes through this value, not through an id.
            /// </summary>
            public string ShangPinLeiBie
            {
                get;
                set;
            }

            public string DanWei
            {
                get;
                set;
            }

            public string BeiZhu
            {
                get;
                set;
            }

            /// <summary>
            /// Price kept as text, so the query compares it as a string: an exact search for 5 does
            /// not match 5.00.
            /// </summary>
            public string ChuKuJia
            {
                get;
                set;
            }

            public string XingZhi
            {
                get;
                set;
            }
            public string TiaoXingMa
            {
                get;
                set;
            }

            public ShangPinXInXi(
                )
            {

            }
        }

       
    }
}
