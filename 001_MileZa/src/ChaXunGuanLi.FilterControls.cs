/*
 * Fills this window's query filter controls from section "信息" of config.ini and writes each change
 * back, so the filters chosen last come back the next time the window opens. Window_Loaded runs
 * into(), which fills the two combo boxes and sets the time boxes, radio buttons, check boxes and
 * text boxes from stored keys, with fallbacks when a value is empty. The other handlers run on
 * user actions: the text-changed, click and selection handlers each save one key, and the label
 * handlers set both time boxes to a preset range, which in turn raises those boxes' TextChanged
 * events. The ini path is rebuilt on every call from the process's current working directory, so
 * it points to config.ini in whatever directory is current, not necessarily the one holding the
 * executable.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Npgsql;
using NpgsqlTypes;

namespace MileZa
{
      public partial class ChaXunGuanLi : Window
      {
            /// <summary>
            /// Each call appends the option lists again without clearing them first, so a second
            /// call would list every option twice; here it is called from Window_Loaded.
            /// </summary>
            public void into()
            {
                  string into = MainClass.ReadIniData("信息", "入库查询开始时间", "", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");

                  // An empty or whitespace-only stored value selects the first day of the current
                  // month at 00:00 as the start; otherwise the stored text is shown as it is,
                  // without being parsed here.
                  if (into.Trim().Equals(""))
                  {
                        // In .NET custom formats "/" stands for the current culture's date
                        // separator, so this text depends on the culture; DateTime.TryParse in the
                        // TextChanged handlers reads it back with that same culture.
                        dateEditKS.Text = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1, 0, 0, 0).ToString("yyyy/MM/dd HH:mm");
                  }
                  else
                  {
                        dateEditKS.Text = into;
                  }


                
                  // The end time is not read back from the config: it is reset to the current
                  // minute on every load, even though DateEditJS_TextChanged stores it under
                  // "入库查询结束时间".
                  dateEditJS.Text = DateTime.Now.ToString("yyyy/MM/dd HH:mm");



                  // Options for the field to filter on; the text chosen here is saved under "查询项"
                  // by ComboBoxTiaoJian_SelectionChanged and restored further down, with "单据编号" as
                  // the fallback.
                  comboBoxTiaoJian.Items.Add("单据编号");
                  comboBoxTiaoJian.Items.Add("供应商");
                  comboBoxTiaoJian.Items.Add("联系人");
                  comboBoxTiaoJian.Items.Add("入库仓库");
                  comboBoxTiaoJian.Items.Add("经手人");

                  comboBoxTiaoJian.Items.Add("本次应付");

                  comboBoxTiaoJian.Items.Add("付款账户");
                  comboBoxTiaoJian.Items.Add("支付方式");
                  comboBoxTiaoJian.Items.Add("单据备注");
                
                  comboBoxTiaoJian.Items.Add("库存");
                  comboBoxTiaoJian.Items.Add("编号");
              comboBoxTiaoJian.Items.Add("商品名称");
                  comboBoxTiaoJian.Items.Add("规格");
                  comboBoxTiaoJian.Items.Add("商品类别");
                  comboBoxTiaoJian.Items.Add("性质");
                  comboBoxTiaoJian.Items.Add("单位");
                  comboBoxTiaoJian.Items.Add("条形码");

                  comboBoxTiaoJian.Items.Add("入库数量");
                  comboBoxTiaoJian.Items.Add("单价");
                  comboBoxTiaoJian.Items.Add("折扣");
                  comboBoxTiaoJian.Items.Add("税率");
                  comboBoxTiaoJian.Items.Add("含税价");
                  comboBoxTiaoJian.Items.Add("税额");
                  comboBoxTiaoJian.Items.Add("其他费用");

                  comboBoxTiaoJian.Items.Add("总金额");
                  comboBoxTiaoJian.Items.Add("出库单价");

                  comboBoxTiaoJian.Items.Add("明细备注");
                 
                  // Every entry of this second list also appears in the list above; its stored
                  // choice under "查询项详" falls back to "库存" when empty.
                  comboBoxTiaoJianXiang.Items.Add("库存");
                  comboBoxTiaoJianXiang.Items.Add("入库数量");
                  comboBoxTiaoJianXiang.Items.Add("单价");
                  comboBoxTiaoJianXiang.Items.Add("折扣");
                  comboBoxTiaoJianXiang.Items.Add("税率");
                  comboBoxTiaoJianXiang.Items.Add("含税价");
                  comboBoxTiaoJianXiang.Items.Add("税额");
                  comboBoxTiaoJianXiang.Items.Add("其他费用");

                  comboBoxTiaoJianXiang.Items.Add("总金额");
                  comboBoxTiaoJianXiang.Items.Add("出库单价");
                  comboBoxTiaoJianXiang.Items.Add("本次应付");
                 

                  string tiaojian = MainClass.ReadIniData("信息", "查询项详", "", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
                  if (tiaojian.Trim().Equals(""))
                  {
                        comboBoxTiaoJianXiang.Text = "库存";
                  }
                  else
                  {
                        comboBoxTiaoJianXiang.Text = tiaojian;
                  }



                  // Any stored value other than "全部" checks radiotiaojian, so both the "条件"
                  // written by Radiotiaojian_Click and any unexpected text select it; setting both
                  // IsChecked values keeps exactly one radio on.
                  string tiaojian1 = MainClass.ReadIniData("信息", "查询条件", "全部", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");

                  if (tiaojian1.Trim().Equals("全部"))
                  {
                        radioquanbu.IsChecked = true;
                        radiotiaojian.IsChecked = false;

                  }
                  else
                  {
                        radioquanbu.IsChecked = false;
                        radiotiaojian.IsChecked = true;
                  }

                  // Same rule for both check boxes here: "全部" means unchecked and any other text
                  // means checked, which fits the "分页" and "总条" values their Click handlers write.
                  string shifou = MainClass.ReadIniData("信息", "是否分页", "全部", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");

                  if (shifou.Trim().Equals("全部"))
                  {
                        checkFenYe.IsChecked = false;
                  }
                  else
                  {
                        checkFenYe.IsChecked = true;
                  }

                  string shifou1 = MainClass.ReadIniData("信息", "显示全部", "全部", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");

                  if (shifou1.Trim().Equals("全部"))
                  {
                        checkZong.IsChecked = false;
                  }
                  else
                  {
                        checkZong.IsChecked = true;
                  }

                  // Shown exactly as stored, with "1000" as the default passed in; the text is not
                  // converted to a number at this point.
                  txtFYTS.Text = MainClass.ReadIniData("信息", "分页数目", "1000", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");


                  string tiaojian5 = MainClass.ReadIniData("信息", "查询项", "", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
                  if (tiaojian5.Trim().Equals(""))
                  {
                        comboBoxTiaoJian.Text = "单据编号";
                  }
                  else
                  {
                        comboBoxTiaoJian.Text = tiaojian5;
                  }





                  // From here to checkJingQue the flags treat "0" as off and any other stored text
                  // as on.
                  string buxianshiruku1 = MainClass.ReadIniData("信息", "不显示入库退货单", "0", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
                  if (buxianshiruku1.Trim().Equals("0"))
                  {
                        checkbutui.IsChecked = false;
                  }
                  else
                  {
                        checkbutui.IsChecked = true;
                  }

                  string buruku = MainClass.ReadIniData("信息", "不显示拒审账单", "0", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
                  if (buruku.Trim().Equals("0"))
                  {
                        checkbuju.IsChecked = false;
                  }
                  else
                  {
                        checkbuju.IsChecked = true;
                  }




                  string chaUU = MainClass.ReadIniData("信息", "查大于", "0", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
                  if (chaUU.Trim().Equals("0"))
                  {
                        checkdayu.IsChecked = false;
                  }
                  else
                  {
                        checkdayu.IsChecked = true;
                  }

                  string chaUU1 = MainClass.ReadIniData("信息", "查小于", "0", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
                  if (chaUU1.Trim().Equals("0"))
                  {
                        checkxiaoyu.IsChecked = false;
                  }
                  else
                  {
                        checkxiaoyu.IsChecked = true;
                  }

                  // The two bound values load as plain text, default "0", independent of whether
                  // checkdayu and checkxiaoyu are checked.
                  txtdayu.Text= MainClass.ReadIniData("信息", "查大于等于", "0", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
                  txtxiaoyu.Text = MainClass.ReadIniData("信息", "查小于等于", "0", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");



                  string boolA = MainClass.ReadIniData("信息", "查入库精确", "0", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
                  if (boolA.Trim().Equals("0"))
                  {
                        checkJingQue.IsChecked = false;
                  }
                  else
                  {
                        checkJingQue.IsChecked = true;
                  }

            }

             /// <summary>
             /// The saved filters are loaded here, on the window's Loaded event.
             /// </summary>
             private void Window_Loaded(object sender, RoutedEventArgs e)
            {
                into();
            }
            
                   


            private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
            {

            }
        





            /// <summary>
            /// 开始时间的改变
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void Datepicker_CalendarClosed(object sender, RoutedEventArgs e)
            {
                 // Combines the picked day with the current hour and minute: at 9:05 the string
                 // ends in " 9:5", which Convert.ToDateTime parses with the current culture and
                 // the format then pads to "09:05". Picker text that cannot be parsed as a date
                 // makes Convert.ToDateTime throw a FormatException.
                 dateEditKS.Text = Convert.ToDateTime(datepicker.Text + " " + DateTime.Now.Hour.ToString() + ":" + DateTime.Now.Minute.ToString()).ToString("yyyy/MM/dd HH:mm");
            }


            /// <summary>
            /// 结束时间的改变
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void Datepicker2_CalendarClosed(object sender, RoutedEventArgs e)
            {
                 // Same as for the start box: the picked day plus the current hour and minute
                 // becomes the end time.
                 dateEditJS.Text = Convert.ToDateTime(datepicker2.Text + " " + DateTime.Now.Hour.ToString() + ":" + DateTime.Now.Minute.ToString()).ToString("yyyy/MM/dd HH:mm");
            }







            private void DateEditKS_TextChanged(object sender, TextChangedEventArgs e)
            {
                  DateTime CHaxuntime;

                  // Only text that parses is saved, so a half-typed value never overwrites the
                  // stored start time.
                  if (DateTime.TryParse(dateEditKS.Text.Trim(), out CHaxuntime))
                  {
                        MainClass.WriteIniData("信息", "入库查询开始时间", dateEditKS.Text.Trim(), System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
                  }
                  else if (!dateEditKS.IsKeyboardFocusWithin)
                  {

                        // While the user is typing in the box, text that does not parse is
                        // simply not saved; otherwise it shows this message and replaces the
                        // text with the current time.
                        MessageBox.Show("日期格式不正确");
                        // Setting Text raises TextChanged again; when this handler is attached to
                        // the box, the replacement text parses and is saved in turn.
                        dateEditKS.Text = DateTime.Now.ToString("yyyy/MM/dd HH:mm");
                  }
            }
            /// <summary>
            /// Same rules as DateEditKS_TextChanged: unparsable text is ignored while the box has
            /// keyboard focus, and otherwise reported and replaced with the current time.
            /// </summary>
            private void DateEditJS_TextChanged(object sender, TextChangedEventArgs e)
            {
                  DateTime CHaxuntime;

                  if (DateTime.TryParse(dateEditJS.Text.Trim(), out CHaxuntime))
                  {
                        MainClass.WriteIniData("信息", "入库查询结束时间", dateEditJS.Text.Trim(), System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
                  }
                  else if (!dateEditJS.IsKeyboardFocusWithin)
                  {

                        MessageBox.Show("日期格式不正确");
                        dateEditJS.Text = DateTime.Now.ToString("yyyy/MM/dd HH:mm");
                  }
            }
            /// <summary>
            /// The two radio handlers write the pair of values into() checks: "全部" restores
            /// radioquanbu, and "条件" restores radiotiaojian.
            /// </summary>
            private void Radioquanbu_Click(object sender, RoutedEventArgs e)
            {
                 MainClass.WriteIniData("信息", "查询条件", "全部", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
            }
            private void Radiotiaojian_Click(object sender, RoutedEventArgs e)
            {
                 MainClass.WriteIniData("信息", "查询条件", "条件", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
            }
            private void ComboBoxTiaoJian_SelectionChanged(object sender, SelectionChangedEventArgs e)
            {
                  // SelectedItem is null when the selection is cleared, so ToString throws there;
                  // the empty catch also swallows any failure while writing the file, so this
                  // handler never raises.
                  try
                  {
                        MainClass.WriteIniData("信息", "查询项", comboBoxTiaoJian.SelectedItem.ToString(), System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
                  }
                  catch
                  {

                  }
            }
            private void CheckFenYe_Click(object sender, RoutedEventArgs e)
            {                


                  // IsChecked is a bool?, so comparing with true treats an indeterminate (null)
                  // state as off and stores "全部".
                  if (checkFenYe.IsChecked==true)
                  {
                        MainClass.WriteIniData("信息", "是否分页", "分页", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
                  }
                  else
                  {
                         MainClass.WriteIniData("信息", "是否分页", "全部", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
                  }

            }

            private void CheckZong_Click(object sender, RoutedEventArgs e)
            {
                // Stores "总条" when checked and "全部" when not; into() maps "全部" back to unchecked
                // and anything else to checked.
                if (checkZong.IsChecked == true)
                {
                    MainClass.WriteIniData("信息", "显示全部", "总条", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
                }
                else
                {
                    MainClass.WriteIniData("信息", "显示全部", "全部", System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
                }
            }

            private void TxtFYTS_TextChanged(object sender, TextChangedEventArgs e)
            {

                // Saves the trimmed text on every change, including empty or non-numeric text, and
                // into() shows it again as stored.
                MainClass.WriteIniData("信息", "分页数目", txtFYTS.Text.Trim(), System.IO.Directory.GetCurrentDirectory() + "\\config.ini");
            }


            private void Label4_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
            {
                 // Range for today: the start is today at 00:00, the end is the current time. The
                 // seconds passed to the end DateTime are dropped by the minute-level format. The
                 // start is set before the end, so the boxes' TextChanged events fire in that
                 // order.
                 dateEditKS.Text = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0).ToString("yyyy/MM/dd HH:mm");
                 dateEditJS.Text = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second).ToString("yyyy/MM/dd HH:mm");
            }

            private void Labdangyue_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
            {
                 // From the first day of this month at 00:00 until now.
                 dateEditKS.Text = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1, 0, 0, 0).ToString("yyyy/MM/dd HH:mm");
                 dateEditJS.Text = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second).ToString("yyyy/MM/dd HH:mm");

            }

            private void Labdangyue1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
            {
                 // From 1 January of the current year at 00:00 until now.
                 dateEditKS.Text = new DateTime(DateTime.Now.Year, 1, 1, 0, 0, 0).ToString("yyyy/MM/dd HH:mm");
                 dateEditJS.Text = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second).ToString("yyyy/MM/dd HH:mm");

            }

            private void Labzjyz_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
            {
                 // The start is the calendar day seven days back, at 00:00; AddDays crosses month
                 // and year ends, so on the 3rd of a month the start falls on a day of the
                 // previous month.
                 dateEditKS.Text = new DateTime(DateTime.Now.AddDays(-7).Year, DateTime.Now.AddDays(-7).Month, DateTime.Now.AddDays(-7).Day, 0, 0, 0).ToString("yyyy/MM/dd HH:mm");
                 dateEditJS.Text = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second).ToString("yyyy/MM/dd HH:mm");

            }

            private void Btnzjyy_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
            {
                 // AddMonths(-1) clamps the day to the length of the previous month, so on the
                 // 31st after a 30-day month the start becomes the 30th of that month, at 00:00.
                 dateEditKS.Text = new DateTime(DateTime.Now.AddMonths(-1).Year, DateTime.Now.AddMonths(-1).Month, DateTime.Now.AddMonths(-1).Day, 0, 0, 0).ToString("yyyy/MM/dd HH:mm");
                 dateEditJS.Text = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second).ToString("yyyy/MM/dd HH:mm");

            }

            private void Labzjyn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
            {
                 // AddYears(-1) keeps the month and day, except on a leap day, which becomes 28
                 // February of the year before.
                 dateEditKS.Text = new DateTime(DateTime.Now.AddYears(-1).Year, DateTime.Now.AddYears(-1).Month, DateTime.Now.AddYears(-1).Day, 0, 0, 0).ToString("yyyy/MM/dd HH:mm");
                 dateEditJS.Text = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second).ToString("yyyy/MM/dd HH:mm");

            }
      }
}
