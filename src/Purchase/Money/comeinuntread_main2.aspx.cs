/*
 * Shows the detail lines of one document in a DataGridPro grid and lets the user edit price, tax
 * and invoice fields in place, then writes them back to 仓储库存_调整子表. Page_Load reads query-string
 * keys and Session flags to decide what to do: reload through ShowTable, turn every row into HTML
 * input boxes, save through EditChildTable, or rebuild the inputs after a postback. Every input is
 * named "yyy{row}_{column}", and that name links the rendered grid, the posted form, the picker
 * results handled in DblClickorBlur and the saved values. ViewState["editstate"] carries edit mode
 * across postbacks. Every data method opens and closes the one shared sqlConnection1.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;


using brametra;

namespace brametra.Purchase.Money
{
	/// <summary>
	/// The grid columns are created in comeinuntread_main2_Init before Page_Load runs, so the
	/// column indexes 0 to 19 used throughout follow the headertxt order there.
	/// </summary>
	public class comeinuntread_main2 : System.Web.UI.Page
	{
 		/// <summary>
 		/// ShowTable, HaveReason, HaveRate and EditChildTable all use this one connection, each
 		/// opening and closing it. None of them may run while another holds it open, because
 		/// opening an already open SqlConnection throws.
 		/// </summary>
 		SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
 
		/// <summary>
		/// Style for inputs the user types into directly, with white borders and blue text.
		/// </summary>
		private const String MyStyle1 = "FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; COLOR:blue;HEIGHT: 100%;BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;";
		/// <summary>
		/// Style for inputs that also open a picker on double-click (reason, invoice date, tax
		/// rate), shaded with the system info background colour.
		/// </summary>
		private const String MyStyle2 = "BORDER-RIGHT: infobackground 1px solid; COLOR:blue;BORDER-TOP: infobackground 1px solid; FONT-SIZE: 9pt; BORDER-LEFT: infobackground 1px solid; WIDTH: 100%;  BORDER-BOTTOM: infobackground 1px solid; HEIGHT: 100%; BACKGROUND-COLOR: infobackground";
		/// <summary>
		/// Style for read-only inputs; LightBlue matches the BackColor given to read-only cells, so
		/// the box blends into its cell.
		/// </summary>
		private const String MyStyle3 = "BORDER-RIGHT: LightBlue 1px solid; BORDER-TOP: LightBlue 1px solid; FONT-SIZE: 9pt; BORDER-LEFT: LightBlue 1px solid; WIDTH: 100%;  BORDER-BOTTOM: LightBlue 1px solid; HEIGHT: 100%; BACKGROUND-COLOR: LightBlue";
 
		protected brametra.CustomControl.DataGridPro DataGridPro1 ;



		/// <summary>
		/// Loads the rows of document strs1 through the stored procedure
		/// CG_comeinuntread_main2_show and binds them straight from a SqlDataReader. An empty strs1
		/// is sent as DBNull, which Page_Load uses on first load and after a reset from the master
		/// side. Binding rebuilds every cell's text, so input boxes built earlier are replaced by
		/// plain values.
		/// </summary>
		private void ShowTable(String strs1)
		{

			SqlCommand sqlSelectCommand1 = new SqlCommand("CG_comeinuntread_main2_show", this.sqlConnection1);
			sqlSelectCommand1 .CommandType=CommandType.StoredProcedure;
			
			sqlSelectCommand1.Parameters.Add (new SqlParameter ("@docno",SqlDbType.NVarChar,9));
			if (strs1.Equals (""))
			{
				sqlSelectCommand1 .Parameters["@docno"].Value=System.DBNull.Value;
			}
			else
			{
				sqlSelectCommand1 .Parameters["@docno"].Value=strs1;
			}

			sqlSelectCommand1.Connection.Open ();
			SqlDataReader reader=sqlSelectCommand1.ExecuteReader();
			DataGridPro1.DataSource=reader;
			DataGridPro1.DataBind();

			// DataBind has already copied all values into the cells, so the reader can be closed
			// here; it has to close before the connection does.
			reader.Close ();
			sqlSelectCommand1.Connection.Close ();

		}


		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
		}



		

		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{ 
 

		}
		

		

		
		

		

 
		/// <summary>
		/// Turns the rows as they now stand into editable HTML by replacing each cell's Text with
		/// an INPUT whose value is the current cell text. Columns 0 to 6 stay plain text on a
		/// LightBlue background, 7 and 11 become read-only inputs, and 8 to 10 and 12 to 17 become
		/// editable. Columns 18 and 19 are never touched because the loop stops before 18.
		/// </summary>
		private void ShowAllChildrenInEditState()
		{
			//i代表Row，j代表Column
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				// Example: row 3, column 16 yields an input named yyy3_16, the name that
				// DblClickorBlur and EditChildTable later look up in Request.Form.
				for (int j=0;j<18;j++) 
				{
					//基本属性部分
					//行号、物料编号、物料名称、物料规格、采购订单号和行号、库存单位：仅显示
					//修改部分，需要添加的属性：不含税单价、原币不含税金额、税额、价税合计
					//原因码说明、发票号码、发票日期、税率数据需要重新调出
					switch (j)
					{
						case 7:
							break;
						case 8:
						case 9:
						case 10:
							break;
						case 11:
							break;
						case 12:
						case 13:
						case 14:
						case 15:
						case 16:
						case 17:
							break;
						// Columns 0 to 6 only get the LightBlue background; continue skips the
						// input rendering below, so their bound text stays as it is.
						default :
						{
							((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [j].BackColor =Color.LightBlue ;
							continue ;
						}
					}
					// Columns 7 and 11 are shown but not editable, so they get the read-only
					// background here and then fall into the read-only default branch below.
					if (j==7)
					{
						((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [j].BackColor =Color.LightBlue ;
					}
					if (j==11)
					{
						((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [j].BackColor =Color.LightBlue ;
					}

					switch (j)
					{
						// These five numeric columns call the client function mycomputeonblur when
						// focus leaves them; the server does no check on their values.
						case 8:
						case 9:
						case 10:
						case 12:
						case 13:
							((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [j].Text = String.Format ("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_{3}\" onblur=\"mycomputeonblur();\">",MyStyle1,EncodeCell(((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [j].Text),i,j);
							break;
						// DblClickorBlur looks for this input's name in the
						// clickedid_selectedReason and reasononblur query values.
						case 14:
							((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [j].Text = String.Format ("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_{3}\" ondblclick=\"selectReasoninMain2();\"  onblur=\"reasononblur();\" title=\"双击选择\">",MyStyle2,EncodeCell(((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [j].Text),i,j);
							break;
						// The invoice number input limits typing to 10 characters in the browser
						// only; the server does not check the length.
						case 15:
							((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [j].Text = String.Format ("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" maxLength='10' name=\"yyy{2}_{3}\">",MyStyle1,EncodeCell(((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [j].Text),i,j);
							break;
						case 16:
							((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [j].Text = String.Format ("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_{3}\" ondblclick=\"selectDateinMain2();\"  onblur=\"dateonblur();\" title=\"双击选择\">",MyStyle2,EncodeCell(((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [j].Text),i,j);
							break;
						case 17:
							((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [j].Text = String.Format ("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_{3}\" ondblclick=\"selectRateinMain2();\"  onblur=\"rateonblur();\" title=\"双击选择\">",MyStyle2,EncodeCell(((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [j].Text),i,j);
							break;
						// Columns 7 and 11 end up here. Read-only inputs are still posted with the
						// form, which lets ShowAllChildrenInAddState restore their values.
						default:
							((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [j].Text = String.Format ("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\"  readOnly  name=\"yyy{2}_{3}\" >",MyStyle3,EncodeCell(((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [j].Text),i,j);
							break;
					}









				}//内层for
				((WebControl)DataGridPro1 .theDataGrid .Items[i]).Height =Unit.Parse ("19");
			}//外层for
 
		}












		
		/// <summary>
		/// Rebuilds the editable inputs on a postback while editstate is "true". The cells still
		/// hold the input HTML from the previous response, so each value is taken again from the
		/// posted field yyy{row}_{column}. When that field is absent, default values are written
		/// instead. Afterwards DblClickorBlur applies at most one pending picker choice or blur
		/// check.
		/// </summary>
		private void ShowAllChildrenInAddState()
		{
			//i代表Row，j代表Column
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for (int j=0;j<18;j++)
				{
					//基本属性部分
					//行号、物料编号、物料名称、物料规格、采购订单号和行号、库存单位：仅显示
					//修改部分，需要添加的属性：不含税单价、原币不含税金额、税额、价税合计
					//原因码说明、发票号码、发票日期、税率数据需要重新调出
					switch (j)
					{
						case 7:
							break;
						case 8:
						case 9:
						case 10:
							break;
						case 11:
							break;
						case 12:
						case 13:
						case 14:
						case 15:
						case 16:
						case 17:
							break;
						default :
						{
							((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [j].BackColor =Color.LightBlue ;
							continue ;
						}
					}
					if (j==7)
					{
						((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [j].BackColor =Color.LightBlue ;
					}
					if (j==11)
					{
						((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [j].BackColor =Color.LightBlue ;
					}

					// The posted value replaces the cell text, so what the user typed survives the
					// round trip. It is HTML-encoded before going into the value attribute, so a
					// typed quote cannot end the attribute.
					if (this.Request.Form[String.Format("yyy{0}_{1}",i,j)]!=null)
					{
						//这时候是因为记录后数据被清空执行datagrid的bind方法
						switch (j)
						{
							case 8:
							case 9:
							case 10:
							case 12:
							case 13:
								((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [j].Text = String.Format ("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_{3}\" onblur=\"mycomputeonblur();\">",MyStyle1,HttpUtility.HtmlEncode(this.Request.Form[String.Format("yyy{0}_{1}",i,j)].ToString()),i,j);
								break;
							case 14:
								((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [j].Text = String.Format ("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_{3}\" ondblclick=\"selectReasoninMain2();\"  onblur=\"reasononblur();\" title=\"双击选择\">",MyStyle2,HttpUtility.HtmlEncode(this.Request.Form[String.Format("yyy{0}_{1}",i,j)].ToString()),i,j);
								break;
							case 15:
								((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [j].Text = String.Format ("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" maxLength='10' name=\"yyy{2}_{3}\">",MyStyle1,HttpUtility.HtmlEncode(this.Request.Form[String.Format("yyy{0}_{1}",i,j)].ToString()),i,j);
								break;
							case 16:
								((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [j].Text = String.Format ("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_{3}\" ondblclick=\"selectDateinMain2();\"  onblur=\"dateonblur();\" title=\"双击选择\">",MyStyle2,HttpUtility.HtmlEncode(this.Request.Form[String.Format("yyy{0}_{1}",i,j)].ToString()),i,j);
								break;
							case 17:
								((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [j].Text = String.Format ("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_{3}\" ondblclick=\"selectRateinMain2();\"  onblur=\"rateonblur();\" title=\"双击选择\">",MyStyle2,HttpUtility.HtmlEncode(this.Request.Form[String.Format("yyy{0}_{1}",i,j)].ToString()),i,j);
								break;
							default:
								((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [j].Text = String.Format ("<INPUT  readOnly  onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_{3}\" >",MyStyle3,HttpUtility.HtmlEncode(this.Request.Form[String.Format("yyy{0}_{1}",i,j)].ToString()),i,j);
								break;
						}
					}
					else//要求直接新增（在table中数据已经被清空了）
					{
						// No posted field exists for this cell. Numeric and read-only columns
						// start at 0; reason, invoice number and rate start empty. The invoice
						// date starts as today's short date string in the server's culture.
						switch (j)
						{
							case 8:
							case 9:
							case 10:
							case 12:
							case 13:
								((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [j].Text = String.Format ("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_{3}\" onblur=\"mycomputeonblur();\">",MyStyle1,0,i,j);
								break;
							case 14:
								((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [j].Text = String.Format ("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_{3}\" ondblclick=\"selectReasoninMain2();\"  onblur=\"reasononblur();\" title=\"双击选择\">",MyStyle2,"",i,j);
								break;
							case 15:
								((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [j].Text = String.Format ("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" maxLength='10' name=\"yyy{2}_{3}\">",MyStyle1,"",i,j);
								break;
							case 16:
								((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [j].Text = String.Format ("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_{3}\" ondblclick=\"selectDateinMain2();\"  onblur=\"dateonblur();\" title=\"双击选择\">",MyStyle2,DateTime.Now .ToShortDateString (),i,j);
								break;
							case 17:
								((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [j].Text = String.Format ("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_{3}\" ondblclick=\"selectRateinMain2();\"  onblur=\"rateonblur();\" title=\"双击选择\">",MyStyle2,"",i,j);
								break;
							default:
								((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [j].Text = String.Format ("<INPUT  readOnly  onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_{3}\" >",MyStyle3,0,i,j);
								break;
						}
					}











				}//内层for
				((WebControl)DataGridPro1 .theDataGrid .Items[i]).Height =Unit.Parse ("19");
			}//外层for
			// DblClickorBlur runs only after every cell has been rebuilt, so its single-cell
			// change overrides the generic value. Any exception it throws is discarded, and the
			// grid built above is still sent.
			try
			{
				DblClickorBlur();
			}
			catch
			{
			}
				
		}

		
		



		/// <summary>
		/// Applies one client interaction to one cell of the rebuilt grid. A picker result arrives
		/// as a Session value plus a query key that names the clicked input. A blur check arrives
		/// as a query key naming the input whose posted value must be validated. The checks run in
		/// this order: rate pick, date pick, date blur, reason pick, rate blur, reason blur. The
		/// first matching row ends the method, so one request changes at most one cell.
		/// </summary>
		private void DblClickorBlur()
		{
			int i=0;
			String strs1="";
			//以下都属于dblclick部分
			if (Session["mySelectedRate"]!=null && this.Request.QueryString["clickedid_selectedRate"]!=null)
			{
				for (i=0;i<DataGridPro1.theDataGrid .Items.Count;i++)
				{
					// Example: with clickedid_selectedRate equal to "yyy2_17", the loop matches at
					// i = 2 and writes the chosen rate into row 2, column 17. A name for a row
					// beyond Items.Count matches nothing, and the Session value is then kept.
					strs1="yyy"+i.ToString()+"_17";
					if (strs1 ==this.Request.QueryString["clickedid_selectedRate"].ToString())
					{
						((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [17].Text = String.Format ("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_17\" ondblclick=\"selectRateinMain2();\"  onblur=\"rateonblur();\" title=\"双击选择\">",MyStyle2,HttpUtility.HtmlEncode(Session["mySelectedRate"].ToString()),i);
						// The Session value is consumed so that a later postback does not apply
						// the same choice again.
						Session["mySelectedRate"]=null;
						return;
					}
				}
			}

			// The date picker result is read from Session key mySelectedData, and the target input
			// name from clickedid_selectedDate.
			if (Session["mySelectedData"]!=null && this.Request.QueryString["clickedid_selectedDate"]!=null)
			{
				for (i=0;i<DataGridPro1.theDataGrid .Items.Count;i++)
				{
					strs1="yyy"+i.ToString()+"_16";
					if (strs1==this.Request.QueryString["clickedid_selectedDate"].ToString())
					{
						((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [16].Text = String.Format ("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_16\" ondblclick=\"selectDateinMain2();\"  onblur=\"dateonblur();\" title=\"双击选择\">",MyStyle2,HttpUtility.HtmlEncode(Session["mySelectedData"].ToString()),i);
						Session["mySelectedData"]=null;
						return;
					}
				}
			}



			//以下都属于blur部分
			if (this.Request.QueryString["dateonblur"]!=null)
			{
				for (i=0;i<DataGridPro1.theDataGrid .Items.Count;i++)
				{
					strs1="yyy"+i.ToString()+"_16";
					// The posted text is checked with HaveDate. An unparsable value is replaced
					// with today's short date, and HaveDate has already queued the alert. A valid
					// value is written back HTML-encoded.
					if (strs1==this.Request.QueryString["dateonblur"].ToString())
					{
						//此时会记录用户在文本框录入的数据，首先检查其是否为数据，然后重新绑定datagrip
						if (this.HaveDate(this.Request.Form[String.Format ("yyy{0}_16",i)].ToString())==false)
						{
							((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [16].Text = String.Format ("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_16\" ondblclick=\"selectDateinMain2();\"  onblur=\"dateonblur();\" title=\"双击选择\">",MyStyle2,System.DateTime.Now .ToShortDateString (),i.ToString ());
							//方法此时的用为“把某行的日期栏换成最初当前系统日期即可”
							return;
						}
						else
						{
							((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [16].Text = String.Format ("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_16\" ondblclick=\"selectDateinMain2();\"  onblur=\"dateonblur();\" title=\"双击选择\">",MyStyle2,HttpUtility.HtmlEncode(this.Request.Form[String.Format ("yyy{0}_16",i)].ToString()),i.ToString ());
							return;
						}
					}
				}
			}







			// A reason pick needs both the code and its explanation in Session. The cell gets the
			// code as its value and a tooltip of code and explanation on separate lines, and both
			// Session keys are cleared.
			if (Session["mySelectedReason"]!=null   && Session["mySelectedReasonExplain"]!=null  && this.Request.QueryString["clickedid_selectedReason"]!=null) 
			{
				for (i=0;i<DataGridPro1.theDataGrid .Items.Count;i++)
				{
					strs1="yyy"+i.ToString()+"_14";
					if (strs1 ==this.Request.QueryString["clickedid_selectedReason"].ToString())
					{
						((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [14].Text = String.Format ("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_14\" ondblclick=\"selectReasoninMain2();\"  onblur=\"reasononblur();\" title=\"双击选择\">",MyStyle2,HttpUtility.HtmlEncode(Session["mySelectedReason"].ToString()),i);
						((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [14].ToolTip="\n"+Session["mySelectedReason"].ToString()+"\n"+Session["mySelectedReasonExplain"].ToString ().Trim ()+"\n";
						Session["mySelectedReason"]=null;
						Session["mySelectedReasonExplain"] =null;
						return;
					}
				}
			}

			// Rate blur: HaveRate must find the typed rate in 基础信息_税率编号. If it does not, the box
			// is emptied and a window onload script shows the alert and puts focus back on
			// yyy{row}_17.
			if (this.Request.QueryString["rateonblur"]!=null)
			{
				for (i=0;i<DataGridPro1.theDataGrid .Items.Count;i++)
				{
					strs1="yyy"+i.ToString()+"_17";
					if (strs1==this.Request.QueryString["rateonblur"].ToString())
					{
						//此时会记录用户在文本框录入的数据，首先检查其是否为数据，然后重新绑定datagrip
						if (this.HaveRate (this.Request.Form[String.Format ("yyy{0}_17",i)].ToString())==false)
						{
							((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [17].Text = String.Format ("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_17\" ondblclick=\"selectRateinMain2();\"  onblur=\"rateonblur();\" title=\"双击选择\">",MyStyle2,"",i);

							String strs2 ="<script language=javascript for='window' event='onload'>";
							strs2+=String.Format ("alert('您所输入的税率不存在或输入有误！');window.focus();document.all.yyy{0}_17.focus();",i);
							strs2+="</script>";
							// RegisterStartupScript keeps only the first script registered under a
							// key within a request, so the current time is appended to make the
							// key distinct.
							this.RegisterStartupScript ("ratefocus1"+DateTime.Now.ToString(),strs2);			
							return;
						}
						else
						{
							((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [17].Text = String.Format ("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_17\" ondblclick=\"selectRateinMain2();\"  onblur=\"rateonblur();\" title=\"双击选择\">",MyStyle2,HttpUtility.HtmlEncode(this.Request.Form[String.Format ("yyy{0}_17",i)].ToString()),i);
							return;
						}
					}
				}
			}


			// Reason blur: strs1 also serves as the ref argument to HaveReason. On success it
			// holds the trimmed explanation from 基础信息_原因码表, which goes into the tooltip. On
			// failure the box is emptied and an alert is queued through JSUtil.Alert.
			if (this.Request.QueryString["reasononblur"]!=null)
			{
				strs1="";
				for (i=0;i<DataGridPro1.theDataGrid .Items.Count;i++)
				{
					strs1="yyy"+i.ToString()+"_14";
					if (strs1==this.Request.QueryString["reasononblur"].ToString())
					{
						//此时会记录用户在文本框录入的数据，首先检查其是否为数据，然后重新绑定datagrip
						if (this.HaveReason (this.Request.Form[String.Format ("yyy{0}_14",i)].ToString(),ref strs1)==false)
						{
							((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [14].Text = String.Format ("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_14\" ondblclick=\"selectReasoninMain2();\"  onblur=\"reasononblur();\" title=\"双击选择\">",MyStyle2,"",i);
							JSUtil.Alert (this,"您所输入的原因码不存在或输入有误！");
							return;
						}
						else
						{
							((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [14].Text = String.Format ("<INPUT onfocus=\"event.srcElement.select();\" style='{0}' type=\"text\" value=\"{1}\" name=\"yyy{2}_14\" ondblclick=\"selectReasoninMain2();\"  onblur=\"reasononblur();\" title=\"双击选择\">",MyStyle2,HttpUtility.HtmlEncode(this.Request.Form[String.Format ("yyy{0}_14",i)].ToString()),i);
							((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [14].ToolTip="\n"+this.Request.Form[String.Format ("yyy{0}_14",i)].ToString()+"\n"+strs1+"\n";
							return;
						}
					}
				}
			}

		
		
		
		}
		


		/// <summary>
		/// Returns true when the trimmed code exists in 基础信息_原因码表. Only then is strs set to the
		/// trimmed 说明 of the first matching row; otherwise strs keeps the value the caller passed
		/// in. The code is passed as a parameter rather than joined into the SQL text.
		/// </summary>
		private Boolean HaveReason(String thestrs,ref String strs)
		{
			Boolean tempbool=false;
			
			SqlCommand sqlSelectCommand1= new SqlCommand ();
			sqlSelectCommand1.Connection=this.sqlConnection1 ;
			sqlSelectCommand1.CommandText= "select 说明 from 基础信息_原因码表 where 原因码=@reason ";
			sqlSelectCommand1.Parameters.Add (new SqlParameter ("@reason",thestrs.Trim ()));

			sqlConnection1.Open ();			
			SqlDataReader reader=sqlSelectCommand1.ExecuteReader();			
			if (reader.Read())
			{
				strs=reader [0].ToString().Trim ();
				tempbool=true;
			}
			reader.Close ();
			sqlConnection1.Close ();			

			return tempbool;
		}



		/// <summary>
		/// Returns true when any row of 基础信息_税率编号 has 税率 equal to the trimmed input. Only the
		/// existence of a row matters; the returned 税率编号 is never read.
		/// </summary>
		private Boolean HaveRate(String thestrs)
		{
			Boolean tempbool=false;
			
			SqlCommand sqlSelectCommand1= new SqlCommand ();
			sqlSelectCommand1.Connection=this.sqlConnection1 ;
			sqlSelectCommand1.CommandText= "select 税率编号 from 基础信息_税率编号 where 税率=@rate ";
			sqlSelectCommand1.Parameters.Add (new SqlParameter ("@rate",thestrs.Trim ()));

			sqlConnection1.Open ();			
			SqlDataReader reader=sqlSelectCommand1.ExecuteReader();			
			if (reader.Read())
			{
				tempbool=true;
			}
			reader.Close ();
			sqlConnection1.Close ();			

			return tempbool;
		}

		/// <summary>
		/// A cell whose bound value is empty holds the literal "&amp;nbsp;". That text is passed
		/// through unchanged so it does not become "&amp;amp;nbsp;"; any other text is HTML-encoded
		/// for the value attribute.
		/// </summary>
		private String EncodeCell(String s)
		{
			return s=="&nbsp;" ? s : HttpUtility.HtmlEncode(s);
		}

		/// <summary>
		/// Parses with DateTime.Parse in the server's current culture. Any text it rejects,
		/// including an empty box, returns false and queues the alert here, so callers do not alert
		/// again.
		/// </summary>
		private Boolean HaveDate(String strs1)
		{
			Boolean temp=true;
			DateTime tempdt=DateTime.Parse ("1900-01-01");
			try
			{
				tempdt=DateTime.Parse (strs1);
			}
			catch
			{
				temp=false;
				JSUtil.Alert (this,"您所输入的日期有误！");
			}
			return temp;
		}






		
		/// <summary>
		/// Handles each request. Without a non-empty Session["uid"], the user is redirected to
		/// PleaseLogin.aspx. The first GET loads all rows with edit mode off. On postback,
		/// independent checks follow in order: a leftkey query value reloads that document,
		/// Session["shownoneinmain1"] reloads everything and cancels any pending Event, and
		/// Session["Event"] starts edit mode or a save. With no Event, edit mode is restored
		/// through ShowAllChildrenInAddState.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{

			//页面验证部分
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}


			
			// 在此处放置用户代码以初始化页面
			if(!Page.IsPostBack)
			{
				// An empty key reaches the stored procedure as DBNull.
				ShowTable("");
				//添加使用
				this.ViewState["editstate"] ="false";
			}
			else
			{
 				//判断是否通过tree触发的改变grid事件
				if(Request.QueryString["leftkey"]!=null)
				{
					ShowTable (Request.QueryString ["leftkey"].ToString().Trim ());
					//添加使用
					this.ViewState["editstate"] ="false";
				}


				//判断是否是主表删除导致配套子表的刷新（仅调出全部）
				if(Session["shownoneinmain1"]!=null )
				{
					//执行到此处可以代表Session["shownoneinmain1"]!=null，为了避免以下else部分的执行，故添加以下一行，防止客户端激发事件后servlet端两者均执行（现在应执行前者）。
					Session["shownoneinmain1"]=null;

					// Event is cleared as well, so the edit or save branch below cannot run in the
					// same request after the grid was reset.
					ShowTable("");
					Session["Event"]=null;
					//添加使用
					this.ViewState["editstate"] ="false";
				}



				//判断是否是新增编辑状态
				if(Session["Event"]!=null)
				{
					// Each handled Event value is cleared before use so it acts only once; values
					// other than these two stay in Session and are ignored.
					switch (Session["Event"].ToString ())
					{
						case "EditMain2":
						{
							Session["Event"]=null;
							//添加使用
							this.ViewState["editstate"] ="true";
							//在执行以下ShowAllChildrenInEditState ();方法前必须先修改如下一行，否则点右边取消编辑时，执行的是存储上一次编辑的数据，如编辑下点右边“取消编辑”图表就会发生此情况
							ShowAllChildrenInEditState ();
							break;
						}
						case "SaveTable_2":
						{
							Session["Event"]=null;
							// On failure the alert is queued, myNUM is dropped and the method
							// returns without rebinding, leaving editstate "true". On success edit
							// mode ends and the grid is reloaded for the document number in
							// Session["myNUM"].
							if (EditChildTable()==false) 
							{
								JSUtil.Alert (this,"修改出错，请重试！");
								Session["myNUM"]=null;
								return ;
							}
							this.ViewState["editstate"] ="false";
							ShowTable (Session["myNUM"].ToString());
							Session["myNUM"]=null;
							return ;
						}
					}

				}
				else
				{
					//此处有一个问题，当第一进主界面时，直接不需要新增和编辑取消编辑，直接退出，会执行ShowAllChildrenInAddState（）；方法，这个其实是不符合逻辑的，系统执行正确，但效果不是很好
						if (this.ViewState["editstate"].ToString ()=="true")
					{
						// When editstate is "true", the inputs are rebuilt from the posted values;
						// otherwise the cells would show the values from the previous response.
						ShowAllChildrenInAddState ();
					}

				}
				
			}

			
		}


		/// <summary>
		/// Sends one UPDATE per grid row, taking columns 8, 9, 10 and 12 to 17 from the posted
		/// inputs. Each row is matched by the hidden 单据编号 cell (index 19) and the 行号 cell (index
		/// 0), and only where 业务编号 is '6303'. Each row opens and closes the connection on its own,
		/// with no transaction. When a later row fails, earlier rows stay updated and false is
		/// returned.
		/// </summary>
		private Boolean EditChildTable()
		{
			int i=0;
			String jiage="";
			String shuie="",jine="";
			String jiageshuie="",jiashuihj="",yuanyinma="",fapiaohm="",fapiaorq="",shuilv="",danjubh="",hangh="";
			for (i=0;i<DataGridPro1.theDataGrid .Items.Count ;i++)
			{
				//8 9　１０　１２　１３　１４　１５　１６　１７
			
				jine=this.Request.Form[String.Format ("yyy{0}_8",i)].ToString().Trim();
				shuie=this.Request.Form[String.Format ("yyy{0}_9",i)].ToString().Trim();

				jiage=this.Request.Form[String.Format ("yyy{0}_10",i)].ToString().Trim();
				jiageshuie=this.Request.Form[String.Format ("yyy{0}_12",i)].ToString().Trim();
				jiashuihj=this.Request.Form[String.Format ("yyy{0}_13",i)].ToString().Trim();

				yuanyinma=this.Request.Form[String.Format ("yyy{0}_14",i)].ToString().Trim();
				fapiaohm=this.Request.Form[String.Format ("yyy{0}_15",i)].ToString().Trim();
				fapiaorq=this.Request.Form[String.Format ("yyy{0}_16",i)].ToString().Trim();
				shuilv=this.Request.Form[String.Format ("yyy{0}_17",i)].ToString().Trim();

				// Cell 19 is the hidden 单据编号 column created in comeinuntread_main2_Init.
				// Reordering headertxt changes which cell these indexes read.
				danjubh=((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [19].Text.ToString().Trim ();
				hangh=((TableRow)DataGridPro1 .theDataGrid .Items[i]).Cells [0].Text.ToString().Trim ();


				SqlCommand sqlUpdateCommand11= new SqlCommand ();
				sqlUpdateCommand11.Connection=this.sqlConnection1 ;


				// Inputs map to columns like this: yyy{row}_8 to 单价, _9 to 含税单价, _10 to 金额, _12 to
				// 税额, _13 to 价税合计, then _14 to _17 to 原因码, 发票号码, 发票日期 and 税率. All values are sent
				// as strings.
				sqlUpdateCommand11.CommandText ="UPDATE 仓储库存_调整子表 SET 单价=@jine, 含税单价=@shuie, 金额=@jiage, 税额=@jiageshuie, 价税合计=@jiashuihj, 原因码=@yuanyinma, 发票号码=@fapiaohm, 发票日期=@fapiaorq, 税率=@shuilv WHERE 仓储库存_调整子表.业务编号 = '6303' AND 仓储库存_调整子表.单据编号=@danjubh AND 仓储库存_调整子表.行号=@hangh ";
				sqlUpdateCommand11.Parameters.Add (new SqlParameter ("@jine",jine));
				sqlUpdateCommand11.Parameters.Add (new SqlParameter ("@shuie",shuie));
				sqlUpdateCommand11.Parameters.Add (new SqlParameter ("@jiage",jiage));
				sqlUpdateCommand11.Parameters.Add (new SqlParameter ("@jiageshuie",jiageshuie));
				sqlUpdateCommand11.Parameters.Add (new SqlParameter ("@jiashuihj",jiashuihj));
				sqlUpdateCommand11.Parameters.Add (new SqlParameter ("@yuanyinma",yuanyinma));
				sqlUpdateCommand11.Parameters.Add (new SqlParameter ("@fapiaohm",fapiaohm));
				sqlUpdateCommand11.Parameters.Add (new SqlParameter ("@fapiaorq",fapiaorq));
				sqlUpdateCommand11.Parameters.Add (new SqlParameter ("@shuilv",shuilv));
				sqlUpdateCommand11.Parameters.Add (new SqlParameter ("@danjubh",danjubh));
				sqlUpdateCommand11.Parameters.Add (new SqlParameter ("@hangh",hangh));
				this.sqlConnection1.Open();
				
				
				// A failed update queues an alert with the exception message, closes the
				// connection and stops at this row.
				try 
				{
					sqlUpdateCommand11.ExecuteNonQuery ();
				}
				catch (Exception exception1)
				{
					JSUtil.Alert (this,"更新数据库出错，请重新再试！"+exception1.Message);
					sqlConnection1.Close ();			
					return false;
				}
				
				sqlConnection1.Close ();			
			}//for

			return true;
		}








		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent must run before base.OnInit. It subscribes comeinuntread_main2_Init
		/// to the Init event that base.OnInit raises, so the grid columns exist before Page_Load
		/// binds data.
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
			this.Init+=new EventHandler(comeinuntread_main2_Init);

		}
		#endregion

		/// <summary>
		/// Builds the 20 bound columns in code on every request, postbacks included, so they exist
		/// again before view state is loaded. HeaderText and DataField use the same name, so the
		/// stored procedure must return columns with exactly these names. 业务编号 and 单据编号 (indexes 18
		/// and 19) are hidden, but EditChildTable still reads index 19.
		/// </summary>
		private void comeinuntread_main2_Init(object sender, EventArgs e)
		{
			DataGridPro1.theDataGrid.ItemDataBound+=new DataGridItemEventHandler (this.DataGridPro1_ItemDataBound);
			this.DataGridPro1 .functionSelectedIndexChangedEventHandler +=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler (this.DataGridPro1_OnSelectionChanged);
			DataGridPro1.PageSize =50000;
			
			BoundColumn f1;
			String[] headertxt ={
		"行号",
		"物料编号",
		"物料名称",
		"物料规格",
		"采购订单号",
		"采购订单行号",
		"库存单位",
		"验收数量",
		"不含税单价",
		"含税单价",
		"原币不含税金额",		
		"本币不含税金额",
		"税额",
		"价税合计",
		"原因码",
		"发票号码",
		"发票日期",
		"税率",
 		"业务编号",
		"单据编号"
			};
			this.DataGridPro1 .Align =CustomControl.DataGridPro.GridAlign.Full;
			// GetUpperBound(0) is 19 for these 20 headers, so the loop creates column indexes 0
			// through 19.
			for(int i=0;i<=headertxt.GetUpperBound (0);i++)
			{
				f1=new BoundColumn ();
				f1.HeaderText =headertxt[i];
				f1.DataField =headertxt[i];
				DataGridPro1.theDataGrid.Columns .Add(f1);
			}
			DataGridPro1 .szColumnsWidth ="60,100,180,180,70";
			//最后2个列不可见
			for (int i=18;i<=19;i++)
			{
				this.DataGridPro1 .theDataGrid .Columns [i].Visible =false;
			}
			
		}






	}
}
