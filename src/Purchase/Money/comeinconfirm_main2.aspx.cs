/*
 * Shows the lines of one document in a grid and lets the user switch it into an edit mode, where
 * cells become HTML inputs, then writes the posted values back to the database row by row.
 * Page_Load is the dispatcher: it decides from the query string, Session flags and the "editstate"
 * ViewState value whether to load a document, render inputs from bound values, re-render inputs
 * from posted values, or save. Inputs are named "yyy{row}_{col}" so that later requests can find
 * each field again in Request.Form. DblClickorBlur, HaveDate, HaveRate and HaveReason apply picker
 * results and blur checks for the reason (14), invoice date (16) and tax rate (17) columns. Every
 * query method opens and closes the one shared connection itself.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;


namespace brametra.Purchase.Money
{
    /// <summary>
    /// comeinconfirm_main2 的摘要说明。
    /// </summary>
    public class comeinconfirm_main2 : System.Web.UI.Page
    {
        /// <summary>
        /// Custom grid wrapper; its inner theDataGrid holds the bound rows whose cells are
        /// rewritten into inputs.
        /// </summary>
        protected brametra.CustomControl.DataGridPro DataGridPro1;
        /// <summary>
        /// One connection shared by ShowTable, HaveReason, HaveRate and EditChildTable; each opens
        /// and closes it around a single command, so it must be closed again before any other
        /// method calls Open, which throws on an already open connection.
        /// </summary>
        private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"] );

        /// <summary>
        /// 自定义文本框的样式
        /// </summary>
        private const string MyStyle1 = "FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; COLOR:blue;HEIGHT: 100%;BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;";
        /// <summary>
        /// Style for the picker inputs (reason, date, rate), which respond to a double-click; plain
        /// editable inputs use MyStyle1.
        /// </summary>
        private const string MyStyle2 = "BORDER-RIGHT: infobackground 1px solid; COLOR:blue;BORDER-TOP: infobackground 1px solid; FONT-SIZE: 9pt; BORDER-LEFT: infobackground 1px solid; WIDTH: 100%;  BORDER-BOTTOM: infobackground 1px solid; HEIGHT: 100%; BACKGROUND-COLOR: infobackground";
        /// <summary>
        /// Style for read-only inputs, matching the LightBlue background given to cells that stay
        /// as plain text.
        /// </summary>
        private const string MyStyle3 = "BORDER-RIGHT: LightBlue 1px solid; BORDER-TOP: LightBlue 1px solid; FONT-SIZE: 9pt; BORDER-LEFT: LightBlue 1px solid; WIDTH: 100%;  BORDER-BOTTOM: LightBlue 1px solid; HEIGHT: 100%; BACKGROUND-COLOR: LightBlue";


        private void ShowTable(string strs1)
        {
            SqlCommand cmd = new SqlCommand("CG_comeinconfirm_main2_show", sqlConnection1);
            cmd.CommandType = CommandType.StoredProcedure;
            // Parameter is limited to 9 characters, so a longer key is cut to that length when
            // sent.
            cmd.Parameters.Add("@docno", SqlDbType.NVarChar, 9);
            if ( strs1.Equals( "" ))
                cmd.Parameters["@docno"].Value = DBNull.Value;
            else
                cmd.Parameters["@docno"].Value = strs1;
            // The reader streams from the open connection, so the connection is closed only after
            // DataBind has consumed every row and the reader is closed.
            cmd.Connection.Open();
            SqlDataReader ttt = cmd.ExecuteReader();
            DataGridPro1.DataSource = ttt;// 数据绑定
            DataGridPro1.DataBind();
            ttt.Close();
            cmd.Connection.Close();

        }


        /// <summary>
        /// Attached in the Init handler so row binding can be hooked; it currently does nothing.
        /// </summary>
        private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
        }

        /// <summary>
        /// Signature must match the DataGridPro selection delegate it is attached to; it currently
        /// does nothing.
        /// </summary>
        private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
        {
        }



        /// <summary>
        /// Turns the bound grid into edit mode using the values that were just bound: columns 0 to
        /// 6 stay as text, 7 and 11 become read-only inputs, 8 to 10, 12 and 13 become amount
        /// inputs that call mycomputeonblur, and 14, 16 and 17 become picker inputs. Column 15
        /// becomes a plain text input limited to 10 characters. Columns 18 and 19 are not touched.
        /// </summary>
        private void ShowAllChildrenInEditState()
        {
            for (int bbb = 0; bbb < DataGridPro1.theDataGrid.Items.Count; bbb++)
            {
                // Only the first 18 columns are visited; the hidden columns 18 and 19 keep their
                // bound text, which EditChildTable reads later.
                for (int ccc = 0; ccc < 18; ccc++)
                {
                    // Any column not named in this list (0 to 6) only gets the LightBlue
                    // background and keeps its text, so it never posts a value back.
                    if( ccc!=7 && ccc!=11 && ccc != 8 && ccc !=9  && ccc != 10 && ccc != 12 && ccc != 13 &&
                        ccc != 14 && ccc != 15 && ccc != 16 && ccc != 17)
                    {
                        ((WebControl)((TableRow)((DataGrid)DataGridPro1.theDataGrid).Items[bbb]).Cells[ccc]).BackColor =Color.LightBlue;
                        continue;
                    }
                    // Columns 7 and 11 are coloured here and then fall through to the switch
                    // default, which makes them read-only inputs.
                    if (ccc == 7)
                        ((WebControl)((TableRow)((DataGrid)DataGridPro1.theDataGrid).Items[bbb]).Cells[ccc]).BackColor = Color.LightBlue;   
                    if (ccc == 11 )
                        ((WebControl)((TableRow)((DataGrid)DataGridPro1.theDataGrid).Items[bbb]).Cells[ccc]).BackColor = Color.LightBlue;  
                    switch (ccc)
                    {
                        case 8:
                        case 9:
                        case 10:
                        case 12:
                        case 13:
                            ((TableRow)DataGridPro1.theDataGrid.Items[bbb]).Cells[ccc].Text =
                                string.Format("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_{3}\" onblur=\"mycomputeonblur();\">", MyStyle1, HttpUtility.HtmlEncode(HttpUtility.HtmlDecode(((TableRow)DataGridPro1.theDataGrid.Items[bbb]).Cells[ccc].Text)), bbb, ccc);
                            break;
                        case 14:
                            ((TableRow)DataGridPro1.theDataGrid.Items[bbb]).Cells[ccc].Text =
                                string.Format("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_{3}\" ondblclick=\"selectReasoninMain2();\"  onblur=\"reasononblur();\" title=\"双击选择\">", MyStyle2, HttpUtility.HtmlEncode(HttpUtility.HtmlDecode(((TableRow)DataGridPro1.theDataGrid.Items[bbb]).Cells[ccc].Text)), bbb, ccc);
                            break;
                        case 15:
                            ((TableRow)DataGridPro1.theDataGrid.Items[bbb]).Cells[ccc].Text =
                                string.Format("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" maxLength='10' name=\"yyy{2}_{3}\">", MyStyle1, HttpUtility.HtmlEncode(HttpUtility.HtmlDecode(((TableRow)DataGridPro1.theDataGrid.Items[bbb]).Cells[ccc].Text)), bbb, ccc);
                            break;
                        case 16:
                            ((TableRow)DataGridPro1.theDataGrid.Items[bbb]).Cells[ccc].Text =
                                string.Format("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_{3}\" ondblclick=\"selectDateinMain2();\"  onblur=\"dateonblur();\" title=\"双击选择\">", MyStyle2, HttpUtility.HtmlEncode(HttpUtility.HtmlDecode(((TableRow)DataGridPro1.theDataGrid.Items[bbb]).Cells[ccc].Text)), bbb, ccc);
                            break;
                        case 17:
                            ((TableRow)DataGridPro1.theDataGrid.Items[bbb]).Cells[ccc].Text =
                                string.Format("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_{3}\" ondblclick=\"selectRateinMain2();\"  onblur=\"rateonblur();\" title=\"双击选择\">", MyStyle2, HttpUtility.HtmlEncode(HttpUtility.HtmlDecode(((TableRow)DataGridPro1.theDataGrid.Items[bbb]).Cells[ccc].Text)), bbb, ccc);
                            break;
                        default:
                            ((TableRow)DataGridPro1.theDataGrid.Items[bbb]).Cells[ccc].Text =
                                string.Format("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\"  readOnly  name=\"yyy{2}_{3}\" >", MyStyle3, HttpUtility.HtmlEncode(HttpUtility.HtmlDecode(((TableRow)DataGridPro1.theDataGrid.Items[bbb]).Cells[ccc].Text)), bbb, ccc);
                            break;

                    }


                }
                ((WebControl)((DataGrid)DataGridPro1.theDataGrid).Items[bbb]).Height = Unit.Parse("19");
            }





        }


        /// <summary>
        /// Builds the same edit layout as ShowAllChildrenInEditState on later postbacks while
        /// "editstate" is "true", but fills each input from the value posted under its own name.
        /// Defaults are used only for fields that were not posted: 0 for amounts and read-only
        /// cells, empty text for reason, invoice number and rate, and today's date for the invoice
        /// date. Afterwards it applies any pending picker or blur result.
        /// </summary>
        private void ShowAllChildrenInAddState()
        {
            for (int bbb = 0; bbb < DataGridPro1.theDataGrid.Items.Count; bbb++)
            {
                for (int ccc = 0; ccc < 18; ccc++)
                {
                    if( ccc!=7 && ccc!=11 && ccc != 8 && ccc !=9  && ccc != 10 && ccc != 12 && ccc != 13 &&
                        ccc != 14 && ccc != 15 && ccc != 16 && ccc != 17)
                    {
                        ((WebControl)((TableRow)((DataGrid)DataGridPro1.theDataGrid).Items[bbb]).Cells[ccc]).BackColor =Color.LightBlue;
                        continue;
                    }
                    if (ccc == 7 )
                        ((WebControl)((TableRow)((DataGrid)DataGridPro1.theDataGrid).Items[bbb]).Cells[ccc]).BackColor = Color.LightBlue;   
                    if (ccc == 11 )
                        ((WebControl)((TableRow)((DataGrid)DataGridPro1.theDataGrid).Items[bbb]).Cells[ccc]).BackColor = Color.LightBlue;  

                    //作特殊处理（redirecturl）使用的：因为由表尾回来后会出现混乱
                    if (Request.Form[string.Format("yyy{0}_{1}", bbb, ccc)] != null)
                    {
                        switch (ccc)
                        {
                            case 8:
                            case 9:
                            case 10:
                            case 12:
                            case 13:
                                ((TableRow)DataGridPro1.theDataGrid.Items[bbb]).Cells[ccc].Text =
                                    string.Format("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_{3}\" onblur=\"mycomputeonblur();\">", MyStyle1, HttpUtility.HtmlEncode(Request.Form[string.Format("yyy{0}_{1}", bbb, ccc)].ToString()), bbb, ccc);
                                break;
                            case 14:
                                ((TableRow)DataGridPro1.theDataGrid.Items[bbb]).Cells[ccc].Text =
                                    string.Format("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_{3}\" ondblclick=\"selectReasoninMain2();\"  onblur=\"reasononblur();\" title=\"双击选择\">", MyStyle2, HttpUtility.HtmlEncode(Request.Form[string.Format("yyy{0}_{1}", bbb, ccc)].ToString()), bbb, ccc);
                                break;
                            case 15:
                                ((TableRow)DataGridPro1.theDataGrid.Items[bbb]).Cells[ccc].Text =
                                    string.Format("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" maxLength='10' name=\"yyy{2}_{3}\">", MyStyle1, HttpUtility.HtmlEncode(Request.Form[string.Format("yyy{0}_{1}", bbb, ccc)].ToString()), bbb, ccc);
                                break;
                            case 16:
                                ((TableRow)DataGridPro1.theDataGrid.Items[bbb]).Cells[ccc].Text =
                                    string.Format("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_{3}\" ondblclick=\"selectDateinMain2();\"  onblur=\"dateonblur();\" title=\"双击选择\">", MyStyle2, HttpUtility.HtmlEncode(Request.Form[string.Format("yyy{0}_{1}", bbb, ccc)].ToString()), bbb, ccc);
                                break;
                            case 17:
                                ((TableRow)DataGridPro1.theDataGrid.Items[bbb]).Cells[ccc].Text =
                                    string.Format("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_{3}\" ondblclick=\"selectRateinMain2();\"  onblur=\"rateonblur();\" title=\"双击选择\">", MyStyle2, HttpUtility.HtmlEncode(Request.Form[string.Format("yyy{0}_{1}", bbb, ccc)].ToString()), bbb, ccc);
                                break;
                            default:
                                ((TableRow)DataGridPro1.theDataGrid.Items[bbb]).Cells[ccc].Text =
                                    string.Format("<INPUT  readOnly  onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_{3}\" >", MyStyle3, HttpUtility.HtmlEncode(Request.Form[string.Format("yyy{0}_{1}", bbb, ccc)].ToString()), bbb, ccc);
                                break;

                        }


                        // The posted value has been rendered, so the default switch below is
                        // skipped for this cell.
                        continue;
                    }



                    switch (ccc)
                    {
                        case 8:
                        case 9:
                        case 10:
                        case 12:
                        case 13:
                            ((TableRow)DataGridPro1.theDataGrid.Items[bbb]).Cells[ccc].Text =
                                string.Format("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_{3}\" onblur=\"mycomputeonblur();\">", MyStyle1, 0, bbb, ccc);
                            break;
                        case 14:
                            ((TableRow)DataGridPro1.theDataGrid.Items[bbb]).Cells[ccc].Text =
                                string.Format("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_{3}\" ondblclick=\"selectReasoninMain2();\"  onblur=\"reasononblur();\" title=\"双击选择\">", MyStyle2, "", bbb, ccc);
                            break;
                        case 15:
                            ((TableRow)DataGridPro1.theDataGrid.Items[bbb]).Cells[ccc].Text =
                                string.Format("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" maxLength='10' name=\"yyy{2}_{3}\">", MyStyle1, "", bbb, ccc);
                            break;
                        case 16:
                            ((TableRow)DataGridPro1.theDataGrid.Items[bbb]).Cells[ccc].Text =
                                string.Format("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_{3}\" ondblclick=\"selectDateinMain2();\"  onblur=\"dateonblur();\" title=\"双击选择\">", MyStyle2, DateTime.Now.ToShortDateString(), bbb, ccc);
                            break;
                        case 17:
                            ((TableRow)DataGridPro1.theDataGrid.Items[bbb]).Cells[ccc].Text =
                                string.Format("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_{3}\" ondblclick=\"selectRateinMain2();\"  onblur=\"rateonblur();\" title=\"双击选择\">", MyStyle2, "", bbb, ccc);
                            break;
                        default:
                            ((TableRow)DataGridPro1.theDataGrid.Items[bbb]).Cells[ccc].Text =
                                string.Format("<INPUT  readOnly  onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_{3}\" >", MyStyle3, 0, bbb, ccc);
                            break;

                    }


                }
                ((WebControl)((DataGrid)DataGridPro1.theDataGrid).Items[bbb]).Height = Unit.Parse("19");
            }

            // Runs after the loop so that a picker or blur result replaces the input just rebuilt
            // from Request.Form. Any exception thrown inside it is discarded, and the page then
            // renders with the rebuilt inputs unchanged.
            try
            {
                DblClickorBlur();//执行双击或离开焦点所弄出来的东西
            }
            catch { }


        }

        /// <summary>
        /// Applies at most one client-side result to a single input, found by matching the input
        /// name passed in the query string against "yyy{row}_{col}" for each row. Checks run in a
        /// fixed order: rate pick, date pick, date blur, reason pick, rate blur, reason blur. The
        /// first match returns, so later checks are skipped in that request. Picker values are read
        /// from Session and cleared once used, so the same pick is not applied again on the next
        /// postback.
        /// </summary>
        private void DblClickorBlur()
        {
            int ccc = 0;///这是要用的网格的行号
            string strs2 = "";

            //////双击对税率的更改
            if (Session["mySelectedRate"] != null && Request.QueryString["clickedid_selectedRate"] != null)
            {
                for (ccc = 0; ccc < DataGridPro1.theDataGrid.Items.Count; ccc++)
                {
                    // For row 4 the name built here is "yyy4_17", which must equal the
                    // clickedid_selectedRate value exactly for the rate to be written.
                    strs2 = "yyy" + ccc.ToString() + "_17";
                    if (strs2 == Request.QueryString["clickedid_selectedRate"].ToString())
                    {

                        ((TableRow)DataGridPro1.theDataGrid.Items[ccc]).Cells[17].Text =
                           string.Format("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_17\" ondblclick=\"selectRateinMain2();\"  onblur=\"rateonblur();\" title=\"双击选择\">", MyStyle2, HttpUtility.HtmlEncode(Session["mySelectedRate"].ToString()), ccc);

                        // Cleared only when a row matched; if no row has that name, the Session
                        // value remains for a later request.
                        Session["mySelectedRate"] = null;
                        return;
                    }
                }

            }


            /////////双击对日期的更改
            if (Session["mySelectedData"] != null && Request.QueryString["clickedid_selectedDate"] != null)
            {
                // Same matching as for the rate, using column 16 and the mySelectedData session
                // value.
                for (ccc = 0; ccc < DataGridPro1.theDataGrid.Items.Count; ccc++)
                {
                    strs2 = "yyy" + ccc.ToString() + "_16";
                    if (strs2 == Request.QueryString["clickedid_selectedDate"].ToString())
                    {

                        ((TableRow)DataGridPro1.theDataGrid.Items[ccc]).Cells[16].Text =
                           string.Format("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_16\" ondblclick=\"selectDateinMain2();\"  onblur=\"dateonblur();\" title=\"双击选择\">", MyStyle2, HttpUtility.HtmlEncode(Session["mySelectedData"].ToString()), ccc);

                        Session["mySelectedData"] = null;
                        return;
                    }
                }

            }




            ///////选中并离开的日期
            if (Request.QueryString["dateonblur"] != null)
            {
                // Checks a date the user typed when its input lost focus; the posted text for the
                // matching row must be present in Request.Form, or ToString throws and the
                // caller's catch discards the exception.
                for (ccc = 0; ccc < DataGridPro1.theDataGrid.Items.Count; ccc++)
                {
                    strs2 = "yyy" + ccc.ToString() + "_16";
                    if (strs2 == Request.QueryString["dateonblur"].ToString())
                    {
                        // HaveDate has already queued an alert when it returns false; the field is
                        // then reset to today's date rather than kept.
                        if (HaveDate(Request.Form[string.Format("yyy{0}_16", ccc)].ToString()).Equals(false))
                        {
                            ((TableRow)DataGridPro1.theDataGrid.Items[ccc]).Cells[16].Text =
                          string.Format("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_16\" ondblclick=\"selectDateinMain2();\"  onblur=\"dateonblur();\" title=\"双击选择\">", MyStyle2, DateTime.Now.ToShortDateString(), ccc.ToString());
                            return;
                        }

                        ((TableRow)DataGridPro1.theDataGrid.Items[ccc]).Cells[16].Text =
                            string.Format("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_16\" ondblclick=\"selectDateinMain2();\"  onblur=\"dateonblur();\" title=\"双击选择\">", MyStyle2, HttpUtility.HtmlEncode(Request.Form[string.Format("yyy{0}_16", ccc)].ToString()), ccc);

                        return;
                    }
                }
            }

            //////双击对原因码的更改
            if (Session["mySelectedReason"] != null && Session["mySelectedReasonExplain"] != null && Request.QueryString["clickedid_selectedReason"] != null)
            {
                // Requires both the code and its explanation in Session; the explanation is shown
                // only in the cell tooltip, while the input holds the code.
                for (ccc = 0; ccc < DataGridPro1.theDataGrid.Items.Count; ccc++)
                {
                    strs2 = "yyy" + ccc.ToString() + "_14";
                    if (strs2 == Request.QueryString["clickedid_selectedReason"].ToString())
                    {

                       ((TableRow)DataGridPro1.theDataGrid.Items[ccc]).Cells[14].Text =
                            string.Format("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_14\" ondblclick=\"selectReasoninMain2();\"  onblur=\"reasononblur();\" title=\"双击选择\">", MyStyle2, HttpUtility.HtmlEncode(Session["mySelectedReason"].ToString()), ccc);
  
                        ((TableRow)DataGridPro1.theDataGrid.Items[ccc]).Cells[14].ToolTip = "\n" + Session["mySelectedReason"].ToString()+"\n"+Session["mySelectedReasonExplain"].ToString().Trim()+"\n";

                        Session["mySelectedReason"] = null;
                        Session["mySelectedReasonExplain"] = null;

                        return;
                    }
                }

            }

            /////////选中并离开的税率
            if (Request.QueryString["rateonblur"] != null)
            {
                // Checks a typed rate against the rate table when its input lost focus.
                for (ccc = 0; ccc < DataGridPro1.theDataGrid.Items.Count; ccc++)
                {
                    strs2 = "yyy" + ccc.ToString() + "_17";
                    if (strs2 == Request.QueryString["rateonblur"].ToString())
                    {
                        // An unknown rate clears the input and registers a load-time script that
                        // alerts and moves focus back to that input.
                        if (HaveRate(Request.Form[string.Format("yyy{0}_17", ccc)].ToString()).Equals(false))
                        {
                            ((TableRow)DataGridPro1.theDataGrid.Items[ccc]).Cells[17].Text =
                          string.Format("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_17\" ondblclick=\"selectRateinMain2();\"  onblur=\"rateonblur();\" title=\"双击选择\">", MyStyle2, "", ccc);
                               string strs3 = "<script language=javascript for='window' event='onload'>";
                               strs3 += string.Format("alert('您所输入的税率不存在或输入有误！');window.focus();document.all.yyy{0}_17.focus();", ccc);
                               strs3 += "</script>";
                               // The key includes the current time so that it differs from keys
                               // registered in earlier requests, because a key that is already
                               // registered is ignored.
                               RegisterStartupScript("ratefocus1" + System.DateTime.Now.ToString(), strs3);
                        
                            return;
                        }

                        ((TableRow)DataGridPro1.theDataGrid.Items[ccc]).Cells[17].Text =
                            string.Format("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_17\" ondblclick=\"selectRateinMain2();\"  onblur=\"rateonblur();\" title=\"双击选择\">", MyStyle2, HttpUtility.HtmlEncode(Request.Form[string.Format("yyy{0}_17", ccc)].ToString()), ccc);

                        return;
                    }
                }

            }

            /////////选中并离开的原因码
            if (Request.QueryString["reasononblur"] != null)
            {
                // Receives the reason explanation from HaveReason for the tooltip.
                string strs = "";
                for (ccc = 0; ccc < DataGridPro1.theDataGrid.Items.Count; ccc++)
                {
                    strs2 = "yyy" + ccc.ToString() + "_14";
                    if (strs2 == Request.QueryString["reasononblur"].ToString())
                    {
                        // An unknown code clears the input and alerts; a known code keeps the
                        // posted text and gets the same three-line tooltip as a picked reason.
                        if (HaveReason(Request.Form[string.Format("yyy{0}_14", ccc)].ToString(), ref strs).Equals(false))
                        {
                            ((TableRow)DataGridPro1.theDataGrid.Items[ccc]).Cells[14].Text =
                          string.Format("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_14\" ondblclick=\"selectReasoninMain2();\"  onblur=\"reasononblur();\" title=\"双击选择\">", MyStyle2, "", ccc);
                            JSUtil.Alert(this, "您所输入的原因码不存在或输入有误！");
                            return;
                        }

                        ((TableRow)DataGridPro1.theDataGrid.Items[ccc]).Cells[14].Text =
                            string.Format("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_14\" ondblclick=\"selectReasoninMain2();\"  onblur=\"reasononblur();\" title=\"双击选择\">", MyStyle2, HttpUtility.HtmlEncode(Request.Form[string.Format("yyy{0}_14", ccc)].ToString()), ccc);
                        

                        ((TableRow)DataGridPro1.theDataGrid.Items[ccc]).Cells[14].ToolTip = "\n" + Request.Form[string.Format("yyy{0}_14", ccc)].ToString() + "\n" +strs+ "\n";
                        // This is the last check in the method, so break ends the work just as
                        // return does in the other branches.
                        break;
                    }
                }

            }

        }


        /// <summary>
        /// Looks up a reason code, trimmed, and returns true when at least one row exists; strs
        /// receives the first row's explanation, trimmed, and is left unchanged when there is no
        /// row.
        /// </summary>
        private bool HaveReason(string thestrs,ref string strs)
        {
            bool haveReason = false;
            SqlCommand cmd1 = new SqlCommand();
            cmd1.Connection = sqlConnection1;
            cmd1.CommandText = "select 说明 from 基础信息_原因码表 where 原因码=@reason ";
            cmd1.Parameters.Add("@reason", SqlDbType.NVarChar).Value = thestrs.Trim();
            sqlConnection1.Open();
            SqlDataReader dr = cmd1.ExecuteReader();
            if (dr.Read())
            {
                strs = dr[0].ToString().Trim();
                haveReason = true;
            }
            dr.Close();
            sqlConnection1.Close();
            return haveReason;
        }

         /// <summary>
         /// Returns true when the trimmed text matches at least one entry in the rate column; the
         /// returned id itself is not used. The text is sent as NVarChar, so it is compared in
         /// whatever way the server converts it to the column type.
         /// </summary>
         private bool HaveRate(string thestrs)
        {
            bool haveReason = false;
            SqlCommand cmd1 = new SqlCommand();
            cmd1.Connection = sqlConnection1;
            cmd1.CommandText = "select 税率编号 from 基础信息_税率编号 where 税率=@rate ";
            cmd1.Parameters.Add("@rate", SqlDbType.NVarChar).Value = thestrs.Trim();
            sqlConnection1.Open();
            SqlDataReader dr = cmd1.ExecuteReader();
            if (dr.Read())
            {
                haveReason = true;
            }
            dr.Close();
            sqlConnection1.Close();
            return haveReason;
        }

         /// <summary>
         /// Accepts any text that DateTime.Parse reads under the current culture. On failure it
         /// queues an alert itself, so callers only choose the fallback value.
         /// </summary>
         private bool HaveDate(string strs1)
         {
             bool b = true;
             DateTime aa = DateTime.Parse("1900-01-01");
             try
             {
                  aa = DateTime.Parse(strs1);
             }
             catch
             {
                  JSUtil.Alert(this, "您所输入的日期有误！");
                  b = false;
             }
             return b;
         }


   
        /// <summary>
        /// Each request takes one path through these checks, and later checks can override earlier
        /// ones: a leftkey load can be followed by an Event action in the same request. "editstate"
        /// in ViewState carries edit mode across postbacks.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            //在此处放置用户代码以初始化页面
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                // Any request with no uid in Session is sent to the login page; Response.End stops
                // the page before anything is loaded.
                this.Response.Redirect(this.Request.ApplicationPath + "/PleaseLogin.aspx");
                this.Response.End();
                return;
            }

            if ( !this.IsPostBack )
            {
                // The first request binds the grid with a NULL document number and starts outside
                // edit mode.
                ShowTable("");
                this.ViewState["editstate"] = "false"; 
            }
            else
            {
                // A leftkey in the query string loads that document's lines and leaves edit mode.
                if (Request.QueryString["leftkey"] != null)
                {
                    ShowTable(Request.QueryString["leftkey"].ToString().Trim());
                    this.ViewState["editstate"] = "false"; 
                }

                // One-shot Session flag: it empties the grid and also clears Session["Event"], so
                // no edit or save action runs in the same request.
                if (Session["shownoneinmain1"] != null)
                {
                    Session["shownoneinmain1"] = null;
                    ShowTable("");
                    Session["Event"] = null;
                    this.ViewState["editstate"] = "false"; 
                }

                //以下状态的触发源在client端自定义的脚本emptychildtables函数里
                if (Session["Event"] != null)
                {
                    // Events are one-shot: each case clears Session["Event"] before acting, so a
                    // refresh does not run it again.
                    switch (Session["Event"].ToString())
                    {
                        case "EditMain2":
                            Session["Event"] = null;
                            //标记所有新起的网格都打开编辑状态
                            this.ViewState["editstate"] = "true";
                            ShowAllChildrenInEditState();
                            break;
                        case "SaveTable_2":
                            Session["Event"] = null;
                            // On failure the posted inputs are not rebuilt in this request. On
                            // success the document number kept in Session["myNUM"] is reloaded,
                            // which throws if it is missing.
                            if (EditChildTable().Equals(false))
                            {
                                JSUtil.Alert(this, "修改出错，请重试！");
                                Session["myNUM"] = null;
                            }
                            else
                            {
                                this.ViewState["editstate"] = "false"; 
                                ShowTable(Session["myNUM"].ToString());
                                Session["myNUM"] = null;
                            }
                            break;

                    }

                }
                else//这是为了防止形如新点添加按扭时因为重载而丢掉edit的状态而无法再编辑
                {
                    // With no pending event, edit mode is rebuilt from the posted values; this
                    // also applies picker and blur results. ViewState "editstate" is set on the
                    // first request, so it is present on postbacks.
                    if (this.ViewState["editstate"].ToString() == "true")
                        ShowAllChildrenInAddState();
                }


            }//if(!IsPostBack)


        }



        /// <summary>
        /// Writes every grid row back with one UPDATE per row, using the posted inputs for columns
        /// 8 to 10 and 12 to 17. No transaction wraps the loop, so if row 3 fails, rows 0 to 2 keep
        /// their new values and later rows are not sent. It returns false after the first failed
        /// update and true when every row was written or the grid is empty.
        /// </summary>
        private bool EditChildTable()
        {

            for (int bbb = 0; bbb < DataGridPro1.theDataGrid.Items.Count; bbb++)
            {
                // The posted field must exist for every row, or ToString throws; the fields exist
                // only while the grid is rendered in edit mode.
                string strs8 = Request.Form[string.Format("yyy{0}_8", bbb)].ToString().Trim();
                string strs9 = Request.Form[string.Format("yyy{0}_9", bbb)].ToString().Trim();
                string strs10 = Request.Form[string.Format("yyy{0}_10", bbb)].ToString().Trim();
                string strs12 = Request.Form[string.Format("yyy{0}_12", bbb)].ToString().Trim();
                string strs13 = Request.Form[string.Format("yyy{0}_13", bbb)].ToString().Trim();
                string strs14 = Request.Form[string.Format("yyy{0}_14", bbb)].ToString().Trim();
                string strs15 = Request.Form[string.Format("yyy{0}_15", bbb)].ToString().Trim();//发票号码
                string strs16 = Request.Form[string.Format("yyy{0}_16", bbb)].ToString().Trim();//发票日期
                string strs17 = Request.Form[string.Format("yyy{0}_17", bbb)].ToString().Trim();//税率
 
                
               
                // The row key comes from cell text, not from posted fields: hidden column 19 for
                // the document number and column 0 for the line number, which stays plain text in
                // edit mode.
                string strs3 = ((TableRow)DataGridPro1.theDataGrid.Items[bbb]).Cells[19].Text.ToString().Trim();//单据编号
                string strs4 = ((TableRow)DataGridPro1.theDataGrid.Items[bbb]).Cells[0].Text.ToString().Trim();//行号



                SqlCommand cmd = new SqlCommand();
                cmd.Connection = sqlConnection1;
                // Every value is sent as NVarChar and left to the server to convert, so a
                // non-numeric amount or an unreadable date fails here and goes to the catch below.
                // The business code in the WHERE clause is fixed, so only rows with that code are
                // changed.
                cmd.CommandText = "UPDATE 仓储库存_调整子表 SET 单价=@price, 含税单价=@taxprice, 金额=@amount, 税额=@tax, 价税合计=@total, 原因码=@reason, 发票号码=@invoiceno, 发票日期=@invoicedate, 税率=@rate WHERE 仓储库存_调整子表.业务编号 = '6301' AND 仓储库存_调整子表.单据编号=@docno AND 仓储库存_调整子表.行号=@lineno ";
                cmd.Parameters.Add("@price", SqlDbType.NVarChar).Value = strs8;
                cmd.Parameters.Add("@taxprice", SqlDbType.NVarChar).Value = strs9;
                cmd.Parameters.Add("@amount", SqlDbType.NVarChar).Value = strs10;
                cmd.Parameters.Add("@tax", SqlDbType.NVarChar).Value = strs12;
                cmd.Parameters.Add("@total", SqlDbType.NVarChar).Value = strs13;
                cmd.Parameters.Add("@reason", SqlDbType.NVarChar).Value = strs14;
                cmd.Parameters.Add("@invoiceno", SqlDbType.NVarChar).Value = strs15;
                cmd.Parameters.Add("@invoicedate", SqlDbType.NVarChar).Value = strs16;
                cmd.Parameters.Add("@rate", SqlDbType.NVarChar).Value = strs17;
                cmd.Parameters.Add("@docno", SqlDbType.NVarChar).Value = strs3;
                cmd.Parameters.Add("@lineno", SqlDbType.NVarChar).Value = strs4;
                // Opened outside the try, so a failing Open escapes this method instead of
                // returning false.
                sqlConnection1.Open();
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception exc1)
                {
                    // The database message is appended to the alert text.
                    JSUtil.Alert(this, "更新数据库出错，请重新再试！" + exc1.Message);
                    sqlConnection1.Close();
                    return false;
                }
                sqlConnection1.Close();

            }// end for bbb

            return true ;
        }





        #region Web 窗体设计器生成的代码
        /// <summary>
        /// Runs InitializeComponent before base.OnInit, so the Init handler is attached before the
        /// Init event is raised.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }
        
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.comeinconfirm_main2_Init);
        }
        #endregion

        /// <summary>
        /// Builds the grid columns on every request, before Load and before view state is restored,
        /// so the column layout exists when rows are bound or rebuilt.
        /// </summary>
        private void comeinconfirm_main2_Init(object sender, EventArgs e)
        {
            this.DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);
            this.DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
            // A page size this large keeps all of a document's lines on one page, so the row
            // indexes in the "yyy{row}_{col}" names cover the whole document.
            this.DataGridPro1.PageSize =50000;
            BoundColumn  bc2;
            // Each label is both the header and the DataField, so the stored procedure must return
            // columns with exactly these names; their positions give the indexes 0 to 19 that the
            // rest of the page uses.
            string[] dglabels2 ={"行号","物料编号","物料名称","物料规格","采购订单号", 
              "采购订单行号","库存单位", "验收数量","不含税单价",  "含税单价", "原币不含税金额", "本币不含税金额", "税额",  "价税合计", 
               "原因码",  "发票号码", "发票日期","税率",  "业务编号","单据编号"};
            DataGridPro1.Align = DataGridPro.GridAlign.Full;
            for (int kkk = 0; kkk <= dglabels2.GetUpperBound(0); kkk++)
            {
                bc2 = new BoundColumn();
                bc2.HeaderText = dglabels2[kkk];
                bc2.DataField = dglabels2[kkk];
                DataGridPro1.theDataGrid.Columns.Add(bc2);
            }

            // Gives widths only for the first five columns; the other columns are left to the
            // control.
            DataGridPro1.szColumnsWidth = "60,100,180,180,70";

            // Columns 18 and 19 (business code and document number) are hidden, but their cells
            // still hold bound text, which EditChildTable reads from column 19.
            for (int bbb = 18; bbb < 20; bbb++)//在js修改datagrid样式之前使用
            {
                DataGridPro1.theDataGrid.Columns[bbb].Visible = false;//单据编号、业务编号列不可见
            }

        }//end page_init
    }
}
