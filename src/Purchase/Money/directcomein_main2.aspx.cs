/*
 * Lists the detail rows of one document in a DataGridPro grid and lets the user edit prices,
 * amounts, reason code, invoice number, invoice date and tax rate in place before writing them
 * back. Page_Load drives everything from three sources: query-string keys, Session flags set
 * elsewhere (Event, myNUM, picked values), and ViewState["editstate"], which remembers edit mode
 * across postbacks. In edit mode, cells 7–17 of each row are rewritten as HTML inputs named
 * yyy{row}_{col}. Later postbacks rebuild those inputs from the posted form, and EditChildTable
 * reads the same names to issue one UPDATE per row.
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

namespace brametra.Purchase.Money
{
	/// <summary>
	/// directcomein_main2 的摘要说明。
	/// </summary>
	public class directcomein_main2 : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// The single connection is shared by every query here. Each method opens it, runs one
		/// command and closes it again, so no two of these calls may be nested.
		/// </summary>
		private SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// MyStyle1 is used for the freely editable inputs (columns 8–10, 12, 13 and 15).
		/// </summary>
		private const string MyStyle1="FONT-SIZE: 9pt;WIDTH: 100%; POSITION: static; COLOR:blue;HEIGHT: 100%;BORDER-RIGHT: white 1px solid; BORDER-TOP: white 1px solid; BORDER-LEFT: white 1px solid; BORDER-BOTTOM: white 1px solid;";
		/// <summary>
		/// MyStyle2 is used for the inputs that open a picker on double-click (columns 14, 16 and
		/// 17).
		/// </summary>
		private const string MyStyle2="BORDER-RIGHT: infobackground 1px solid; COLOR:blue;BORDER-TOP: infobackground 1px solid; FONT-SIZE: 9pt; BORDER-LEFT: infobackground 1px solid; WIDTH: 100%;  BORDER-BOTTOM: infobackground 1px solid; HEIGHT: 100%; BACKGROUND-COLOR: infobackground";
		/// <summary>
		/// MyStyle3 is used for the read-only inputs (columns 7 and 11).
		/// </summary>
		private const string MyStyle3="BORDER-RIGHT: LightBlue 1px solid; BORDER-TOP: LightBlue 1px solid; FONT-SIZE: 9pt; BORDER-LEFT: LightBlue 1px solid; WIDTH: 100%;  BORDER-BOTTOM: LightBlue 1px solid; HEIGHT: 100%; BACKGROUND-COLOR: LightBlue";

		//显示方法
		private void ShowTable(string strs1)
		{
			// Binds the grid straight to the rows returned by the stored procedure for one
			// document number. An empty string is sent as DBNull, and a null argument would throw
			// on Equals.
			SqlCommand mySqlCommand=new SqlCommand("CG_directcomein_main2_show",sqlConnection1);
			mySqlCommand.CommandType=CommandType.StoredProcedure;
			mySqlCommand.Parameters.Add("@docno",SqlDbType.Char,9);
			if(strs1.Equals(""))
			{
				mySqlCommand.Parameters["@docno"].Value=DBNull.Value;
			}
			else
			{
				mySqlCommand.Parameters["@docno"].Value=strs1;
			}
		
				
			
			mySqlCommand.Connection.Open();
			// The reader has to stay open until DataBind has consumed it, which is why it is
			// closed only after binding.
			SqlDataReader MyReader=mySqlCommand.ExecuteReader();
			
		
			DataGridPro1.DataSource=MyReader;
			DataGridPro1.DataBind();
			MyReader.Close();
			mySqlCommand.Connection.Close();
		}

		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
		}

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,  bool[] arr_bSelection,  int iMouseClickedRowIndex)
		{
		}

		/// <summary>
		/// Turns every bound row into an edit form, seeding each input from the cell's current
		/// text.
		/// </summary>
		private void ShowAllChildrenInEditState()
		{
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for(int j=0;j<18;j++)
				{
					// This first switch only decides which columns stay as plain text. Columns 0–6
					// get a light blue background and `continue`, so they are never turned into
					// inputs. Columns 7–17 fall through to the code below.
					switch(j)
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
						default:
							((WebControl)DataGridPro1.theDataGrid.Items[i].Cells[j]).BackColor=System.Drawing.Color.LightBlue;
							continue;
					}
					// Columns 7 and 11 are shaded like the plain columns, but they still become
					// read-only inputs in the default case below, so their values are posted with
					// the form.
					if(j==7)
					{
						((WebControl)DataGridPro1.theDataGrid.Items[i].Cells[j]).BackColor=System.Drawing.Color.LightBlue;
					}
					if(j==11)
					{
						((WebControl)DataGridPro1.theDataGrid.Items[i].Cells[j]).BackColor=System.Drawing.Color.LightBlue;
					}
					// Decoding before encoding leaves the value encoded exactly once inside the
					// value attribute. For example, "A&amp;B" decodes to "A&B" and re-encodes to
					// "A&amp;B" instead of becoming "A&amp;amp;B".
					string cellText=HttpUtility.HtmlEncode(HttpUtility.HtmlDecode(DataGridPro1.theDataGrid.Items[i].Cells[j].Text));
					switch(j)
					{
						case 8:
							// An input's name encodes its row and column; row 2, column 8 gives
							// yyy2_8. ShowAllChildrenInAddState, DblClickorBlur and EditChildTable
							// all find fields by this exact pattern, so it must not change in one
							// place only.
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(@"<INPUT onfocus=""event.srcElement.select();"" style='{0}' type=""text"" value=""{1}"" name=""yyy{2}_{3}"" onblur=""mycomputeonblur();"">",MyStyle1,cellText,i,j);
							break;
						case 9:
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(@"<INPUT onfocus=""event.srcElement.select();"" style='{0}' type=""text"" value=""{1}"" name=""yyy{2}_{3}"" onblur=""mycomputeonblur();"">",MyStyle1,cellText,i,j);
							break;
						case 10:
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(@"<INPUT onfocus=""event.srcElement.select();"" style='{0}' type=""text"" value=""{1}"" name=""yyy{2}_{3}"" onblur=""mycomputeonblur();"">",MyStyle1,cellText,i,j);
							break;
						case 12:
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(@"<INPUT onfocus=""event.srcElement.select();"" style='{0}' type=""text"" value=""{1}"" name=""yyy{2}_{3}"" onblur=""mycomputeonblur();"">",MyStyle1,cellText,i,j);
							break;
						case 13:
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(@"<INPUT onfocus=""event.srcElement.select();"" style='{0}' type=""text"" value=""{1}"" name=""yyy{2}_{3}"" onblur=""mycomputeonblur();"">",MyStyle1,cellText,i,j);
							break;
						case 14:
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(@"<INPUT onfocus=""event.srcElement.select();"" style='{0}' type=""text"" value=""{1}"" name=""yyy{2}_{3}"" ondblclick=""selectReasoninMain2();""  onblur=""reasononblur();"" title=""双击选择"">",MyStyle2,cellText,i,j);
							break;
						case 15:
							// Column 15 is limited to 10 characters on the client side only.
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(@"<INPUT onfocus=""event.srcElement.select();"" style='{0}' type=""text"" value=""{1}"" maxLength='10' name=""yyy{2}_{3}"">",MyStyle1,cellText,i,j);
							break;
						case 16:
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(@"<INPUT onfocus=""event.srcElement.select();"" style='{0}' type=""text"" value=""{1}"" name=""yyy{2}_{3}"" ondblclick=""selectDateinMain2();""  onblur=""dateonblur();"" title=""双击选择"">",MyStyle2,cellText,i,j);
							break;
						case 17:
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(@"<INPUT onfocus=""event.srcElement.select();"" style='{0}' type=""text"" value=""{1}"" name=""yyy{2}_{3}"" ondblclick=""selectRateinMain2();""  onblur=""rateonblur();"" title=""双击选择"">",MyStyle2,cellText,i,j);
							break;
						default:
							// Only columns 7 and 11 reach this default, because every other column
							// either has its own case or was skipped by the first switch.
							DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(@"<INPUT onfocus=""event.srcElement.select();"" style='{0}' type=""text"" value=""{1}""  readOnly  name=""yyy{2}_{3}"" >",MyStyle3,cellText,i,j);
							break;
					}
				}
				((WebControl)DataGridPro1.theDataGrid.Items[i]).Height=Unit.Parse("19");
			}

		}
		/// <summary>
		/// Rebuilds the same inputs on later postbacks in edit mode, taking each value from the
		/// posted form field of the same name so the user's typing survives the round trip.
		/// </summary>
		private void ShowAllChildrenInAddState()
		{
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for(int j=0;j<18;j++)
				{
					switch(j)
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
						default:
							((WebControl)DataGridPro1.theDataGrid.Items[i].Cells[j]).BackColor=System.Drawing.Color.LightBlue;
							continue;
					}
					if(j==7)
					{
						((WebControl)DataGridPro1.theDataGrid.Items[i].Cells[j]).BackColor=System.Drawing.Color.LightBlue;
					}
					if(j==11)
					{
						((WebControl)DataGridPro1.theDataGrid.Items[i].Cells[j]).BackColor=System.Drawing.Color.LightBlue;
					}
					// When a field was posted, its value is HTML-encoded and kept. When it is
					// missing, defaults apply: 0 for columns 7–13, an empty value for 14, 15 and
					// 17, and today's date for 16.
					if(Request.Form[string.Format("yyy{0}_{1}",i,j)]!=null)
					{
						string postedValue=HttpUtility.HtmlEncode(Request.Form[string.Format("yyy{0}_{1}",i,j)].ToString());
						switch(j)
						{
							case 8:
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(@"<INPUT onfocus=""event.srcElement.select();"" style='{0}' type=""text"" value=""{1}"" name=""yyy{2}_{3}"" onblur=""mycomputeonblur();"">",MyStyle1,postedValue,i,j);
								break;
							case 9:
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(@"<INPUT onfocus=""event.srcElement.select();"" style='{0}' type=""text"" value=""{1}"" name=""yyy{2}_{3}"" onblur=""mycomputeonblur();"">",MyStyle1,postedValue,i,j);
								break;
							case 10:
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(@"<INPUT onfocus=""event.srcElement.select();"" style='{0}' type=""text"" value=""{1}"" name=""yyy{2}_{3}"" onblur=""mycomputeonblur();"">",MyStyle1,postedValue,i,j);
								break;
							case 12:
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(@"<INPUT onfocus=""event.srcElement.select();"" style='{0}' type=""text"" value=""{1}"" name=""yyy{2}_{3}"" onblur=""mycomputeonblur();"">",MyStyle1,postedValue,i,j);
								break;
							case 13:
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(@"<INPUT onfocus=""event.srcElement.select();"" style='{0}' type=""text"" value=""{1}"" name=""yyy{2}_{3}"" onblur=""mycomputeonblur();"">",MyStyle1,postedValue,i,j);
								break;
							case 14:
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(@"<INPUT onfocus=""event.srcElement.select();"" style='{0}' type=""text"" value=""{1}"" name=""yyy{2}_{3}"" ondblclick=""selectReasoninMain2();""  onblur=""reasononblur();"" title=""双击选择"">",MyStyle2,postedValue,i,j);
								break;
							case 15:
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(@"<INPUT onfocus=""event.srcElement.select();"" style='{0}' type=""text"" value=""{1}"" maxLength='10' name=""yyy{2}_{3}"">",MyStyle1,postedValue,i,j);
								break;
							case 16:
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(@"<INPUT onfocus=""event.srcElement.select();"" style='{0}' type=""text"" value=""{1}"" name=""yyy{2}_{3}"" ondblclick=""selectDateinMain2();""  onblur=""dateonblur();"" title=""双击选择"">",MyStyle2,postedValue,i,j);
								break;
							case 17:
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(@"<INPUT onfocus=""event.srcElement.select();"" style='{0}' type=""text"" value=""{1}"" name=""yyy{2}_{3}"" ondblclick=""selectRateinMain2();""  onblur=""rateonblur();"" title=""双击选择"">",MyStyle2,postedValue,i,j);
								break;
							default:
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(@"<INPUT  readOnly  onfocus=""event.srcElement.select();"" style='{0}' type=""text"" value=""{1}"" name=""yyy{2}_{3}"" >",MyStyle3,postedValue,i,j);
								break;
						}
					}
					else
					{
						switch(j)
						{
							case 8:
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(@"<INPUT onfocus=""event.srcElement.select();"" style='{0}' type=""text"" value=""{1}"" name=""yyy{2}_{3}"" onblur=""mycomputeonblur();"">",MyStyle1,0,i,j);
								break;
							case 9:
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(@"<INPUT onfocus=""event.srcElement.select();"" style='{0}' type=""text"" value=""{1}"" name=""yyy{2}_{3}"" onblur=""mycomputeonblur();"">",MyStyle1,0,i,j);
								break;
							case 10:
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(@"<INPUT onfocus=""event.srcElement.select();"" style='{0}' type=""text"" value=""{1}"" name=""yyy{2}_{3}"" onblur=""mycomputeonblur();"">",MyStyle1,0,i,j);
								break;
							case 12:
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(@"<INPUT onfocus=""event.srcElement.select();"" style='{0}' type=""text"" value=""{1}"" name=""yyy{2}_{3}"" onblur=""mycomputeonblur();"">",MyStyle1,0,i,j);
								break;
							case 13:
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(@"<INPUT onfocus=""event.srcElement.select();"" style='{0}' type=""text"" value=""{1}"" name=""yyy{2}_{3}"" onblur=""mycomputeonblur();"">",MyStyle1,0,i,j);
								break;
							case 14:
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(@"<INPUT onfocus=""event.srcElement.select();"" style='{0}' type=""text"" value=""{1}"" name=""yyy{2}_{3}"" ondblclick=""selectReasoninMain2();""  onblur=""reasononblur();"" title=""双击选择"">",MyStyle2,"",i,j);
								break;
							case 15:
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(@"<INPUT onfocus=""event.srcElement.select();"" style='{0}' type=""text"" value=""{1}"" maxLength='10' name=""yyy{2}_{3}"">",MyStyle1,"",i,j);
								break;
							case 16:
								// ToShortDateString formats the date with the server's current
								// culture. HaveDate parses the posted value with that same culture
								// later.
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(@"<INPUT onfocus=""event.srcElement.select();"" style='{0}' type=""text"" value=""{1}"" name=""yyy{2}_{3}"" ondblclick=""selectDateinMain2();""  onblur=""dateonblur();"" title=""双击选择"">",MyStyle2,System.DateTime.Now.ToShortDateString(),i,j);
								break;
							case 17:
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(@"<INPUT onfocus=""event.srcElement.select();"" style='{0}' type=""text"" value=""{1}"" name=""yyy{2}_{3}"" ondblclick=""selectRateinMain2();""  onblur=""rateonblur();"" title=""双击选择"">",MyStyle2,"",i,j);
								break;
							default:
								DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format(@"<INPUT  readOnly  onfocus=""event.srcElement.select();"" style='{0}' type=""text"" value=""{1}"" name=""yyy{2}_{3}"" >",MyStyle3,0,i,j);
								break;
						}
					}
				}
				((WebControl)DataGridPro1.theDataGrid.Items[i]).Height=Unit.Parse("19");
			}
			// DblClickorBlur must run after the loop, because it overwrites one cell that the loop
			// has just built. Any exception it throws, such as a missing form field, is discarded,
			// and the cells stay as the loop left them.
			try
			{
				DblClickorBlur();
			}
			catch
			{
			}
		}
		//处理选择
		private void DblClickorBlur()
		{
			string thestr1="";

			// A picked rate is applied only when both the Session value and the clicked input's
			// name are present. Rows are scanned until the name matches yyy{i}_17.
			if(Session["mySelectedRate"]!=null && Request.QueryString["clickedid_selectedRate"]!=null)
			{
				for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
				{
					thestr1="yyy"+i.ToString()+"_17";
					if(thestr1==Request.QueryString["clickedid_selectedRate"].ToString())
					{
						DataGridPro1.theDataGrid.Items[i].Cells[17].Text=string.Format(@"<INPUT onfocus=""event.srcElement.select();"" style='{0}' type=""text"" value=""{1}"" name=""yyy{2}_17"" ondblclick=""selectRateinMain2();""  onblur=""rateonblur();"" title=""双击选择"">",MyStyle2,HttpUtility.HtmlEncode(Session["mySelectedRate"].ToString()),i);
						// Clearing the Session value makes the pick apply once. Otherwise it would
						// be re-applied on every later postback that carries the same query
						// string.
						Session["mySelectedRate"]=null;
						return;
					}
				}
			}
			// Picked dates arrive under the Session key "mySelectedData", spelled exactly like
			// that.
			if(Session["mySelectedData"]!=null && Request.QueryString["clickedid_selectedDate"]!=null)
			{
				for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
				{
					thestr1="yyy"+i.ToString()+"_16";
					if(thestr1==Request.QueryString["clickedid_selectedDate"].ToString())
					{
						DataGridPro1.theDataGrid.Items[i].Cells[16].Text=string.Format(@"<INPUT onfocus=""event.srcElement.select();"" style='{0}' type=""text"" value=""{1}"" name=""yyy{2}_16"" ondblclick=""selectDateinMain2();""  onblur=""dateonblur();"" title=""双击选择"">",MyStyle2,HttpUtility.HtmlEncode(Session["mySelectedData"].ToString()),i);
						Session["mySelectedData"]=null;
						return;
					}
				}
			}

			// On blur, the posted date is checked with HaveDate. An unparsable value is replaced
			// with today's date, and HaveDate has already queued an alert.
			if(Request.QueryString["dateonblur"]!=null)
			{
				for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
				{
					thestr1="yyy"+i.ToString()+"_16";
					if(thestr1==Request.QueryString["dateonblur"].ToString())
					{
						if(HaveDate(Request.Form[string.Format("yyy{0}_16",i)].ToString()).Equals(false))
						{
							DataGridPro1.theDataGrid.Items[i].Cells[16].Text=string.Format(@"<INPUT onfocus=""event.srcElement.select();"" style='{0}' type=""text"" value=""{1}"" name=""yyy{2}_16"" ondblclick=""selectDateinMain2();""  onblur=""dateonblur();"" title=""双击选择"">",MyStyle2,System.DateTime.Now.ToShortDateString(),i.ToString());
						}
						else
						{
							DataGridPro1.theDataGrid.Items[i].Cells[16].Text=string.Format(@"<INPUT onfocus=""event.srcElement.select();"" style='{0}' type=""text"" value=""{1}"" name=""yyy{2}_16"" ondblclick=""selectDateinMain2();""  onblur=""dateonblur();"" title=""双击选择"">",MyStyle2,HttpUtility.HtmlEncode(Request.Form[string.Format("yyy{0}_16",i)].ToString()),i);
						}
						return;
					}
				}
			}
			// A picked reason needs both the code and its explanation in Session. The cell's
			// tooltip shows them on separate lines.
			if(Session["mySelectedReason"]!=null && Session["mySelectedReasonExplain"]!=null && Request.QueryString["clickedid_selectedReason"]!=null)
			{
				for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
				{
					thestr1="yyy"+i.ToString()+"_14";
					if(thestr1==Request.QueryString["clickedid_selectedReason"].ToString())
					{
						DataGridPro1.theDataGrid.Items[i].Cells[14].Text=string.Format(@"<INPUT onfocus=""event.srcElement.select();"" style='{0}' type=""text"" value=""{1}"" name=""yyy{2}_14"" ondblclick=""selectReasoninMain2();""  onblur=""reasononblur();"" title=""双击选择"">",MyStyle2,HttpUtility.HtmlEncode(Session["mySelectedReason"].ToString()),i);
						DataGridPro1.theDataGrid.Items[i].Cells[14].ToolTip="\n"+Session["mySelectedReason"].ToString()+"\n"+Session["mySelectedReasonExplain"].ToString().Trim()+"\n";
						Session["mySelectedReason"]=null;
						Session["mySelectedReasonExplain"]=null;
						return;
					}
				}
			}
			// On blur, the rate must exist in the tax-rate table. If it does not, the input is
			// emptied and an onload script alerts the user and returns focus to that input.
			if(Request.QueryString["rateonblur"]!=null)
			{
				for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
				{
					thestr1="yyy"+i.ToString()+"_17";
					if(thestr1==Request.QueryString["rateonblur"].ToString())
					{
						if(HaveRate(Request.Form[string.Format("yyy{0}_17",i)].ToString()).Equals(false))
						{
							DataGridPro1.theDataGrid.Items[i].Cells[17].Text=string.Format(@"<INPUT onfocus=""event.srcElement.select();"" style='{0}' type=""text"" value=""{1}"" name=""yyy{2}_17"" ondblclick=""selectRateinMain2();""  onblur=""rateonblur();"" title=""双击选择"">",MyStyle2,"",i);
							string mystr1="<script language=javascript for='window' event='onload'>";
							mystr1+=string.Format(@"alert('您所输入的税率不存在或输入有误！');window.focus();document.all.yyy{0}_17.focus();",i);
							mystr1+="</script>";
							// The script key includes the current time because the page ignores a
							// second registration under a key it already has. The time part keeps
							// each call's key distinct.
							RegisterStartupScript("ratefocus1"+System.DateTime.Now.ToString(),mystr1);
						}
						else
						{
							DataGridPro1.theDataGrid.Items[i].Cells[17].Text=string.Format(@"<INPUT onfocus=""event.srcElement.select();"" style='{0}' type=""text"" value=""{1}"" name=""yyy{2}_17"" ondblclick=""selectRateinMain2();""  onblur=""rateonblur();"" title=""双击选择"">",MyStyle2,HttpUtility.HtmlEncode(Request.Form[string.Format("yyy{0}_17",i)].ToString()),i);

						}
						return;
					}
				}
			}
			// HaveReason fills mystryy with the reason's explanation when the code is found. That
			// text is then used in the tooltip.
			if(Request.QueryString["reasononblur"]!=null)
			{
				string mystryy="";
				for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
				{
					thestr1="yyy"+i.ToString()+"_14";
					if(thestr1==Request.QueryString["reasononblur"].ToString())
					{
						if(HaveReason(Request.Form[string.Format("yyy{0}_14",i)].ToString(),ref mystryy).Equals(false))
						{
							DataGridPro1.theDataGrid.Items[i].Cells[14].Text=string.Format(@"<INPUT onfocus=""event.srcElement.select();"" style='{0}' type=""text"" value=""{1}"" name=""yyy{2}_14"" ondblclick=""selectReasoninMain2();""  onblur=""reasononblur();"" title=""双击选择"">",MyStyle2,"",i);
							JSUtil.Alert(this,"您所输入的原因码不存在或输入有误！");
						}
						else
						{
							DataGridPro1.theDataGrid.Items[i].Cells[14].Text=string.Format(@"<INPUT onfocus=""event.srcElement.select();"" style='{0}' type=""text"" value=""{1}"" name=""yyy{2}_14"" ondblclick=""selectReasoninMain2();""  onblur=""reasononblur();"" title=""双击选择"">",MyStyle2,HttpUtility.HtmlEncode(Request.Form[string.Format("yyy{0}_14",i)].ToString()),i);
							DataGridPro1.theDataGrid.Items[i].Cells[14].ToolTip="\n"+Request.Form[string.Format("yyy{0}_14",i)].ToString()+"\n"+mystryy+"\n";
						}
						return;
					}
				}
			}

		}


		/// <summary>
		/// Looks up the trimmed reason code with a parameterized query. It returns true and sets
		/// strs to the first row's trimmed explanation; when nothing matches, strs is left
		/// unchanged.
		/// </summary>
		private bool HaveReason(string thestrs,  ref string strs)
		{
			bool theb=false;
			SqlCommand mycmd=new SqlCommand();
			mycmd.Connection=sqlConnection1;
			mycmd.CommandText=@"select 说明 from 基础信息_原因码表 where 原因码=@reason ";
			mycmd.Parameters.Add(new SqlParameter("@reason",thestrs.Trim()));
			sqlConnection1.Open();
			SqlDataReader dr=mycmd.ExecuteReader();
			if(dr.Read())
			{
				strs=dr[0].ToString().Trim();
				theb=true;
			}
			dr.Close();
			sqlConnection1.Close();
			return theb;
		}
		/// <summary>
		/// Returns true if at least one tax-rate row has a rate equal to the trimmed input. The
		/// matching id is read but not used.
		/// </summary>
		private bool HaveRate(string thestrs)
		{
			bool theb=false;
			SqlCommand mycmd=new SqlCommand();
			mycmd.Connection=sqlConnection1;
			mycmd.CommandText=@"select 税率编号 from 基础信息_税率编号 where 税率=@rate ";
			mycmd.Parameters.Add(new SqlParameter("@rate",thestrs.Trim()));
			sqlConnection1.Open();
			SqlDataReader dr=mycmd.ExecuteReader();
			if(dr.Read())
			{
				theb=true;
			}
			dr.Close();
			sqlConnection1.Close();
			return theb;
		}
		/// <summary>
		/// Returns false and queues a client alert when DateTime.Parse rejects the text under the
		/// current culture, as with "abc". The parsed value itself is discarded.
		/// </summary>
		private bool HaveDate(string strs1)
		{
			bool theb=true;
			System.DateTime dt=System.DateTime.Parse("1900-01-01");

			try
			{
			dt=System.DateTime.Parse(strs1);
			}
			catch
			{
				theb=false;
				JSUtil.Alert(this,"您所输入的日期有误！");
			}
			return theb;
		}

		//事件
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				// Requests without a non-empty uid in Session are sent to the login page before
				// any grid work happens.
				Response.Redirect(this.Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			// The first request binds with an empty key and starts outside edit mode. This also
			// guarantees that editstate exists for the ToString call further down.
			if(!IsPostBack)
			{
				//show table
				ShowTable("");
				this.ViewState["editstate"]="false";
			}
			else
			{
				// A leftkey query value selects the document to show and cancels edit mode.
				if(Request.QueryString["leftkey"]!=null)
				{
					ShowTable(Request.QueryString["leftkey"].ToString().Trim());
					this.ViewState["editstate"]="false";

				}
				// This flag resets the grid and also discards any pending Event, so neither an
				// edit nor a save runs on this request.
				if(Session["shownoneinmain1"]!=null)
				{
					Session["shownoneinmain1"]=null;
					ShowTable("");
					Session["Event"]=null;
					this.ViewState["editstate"]="false";
				}
				//命令过来的事件
				if(Session["Event"]!=null)
				{
					//事件
					switch(Session["Event"].ToString())
					{
						// The Session event is cleared before it is handled so it fires only once.
						case "EditMain2":
							Session["Event"]=null;
							this.ViewState["editstate"]="true";
							ShowAllChildrenInEditState();
							break;
						// Saving requires Session["myNUM"] to hold the document number, because a
						// successful save re-binds with it. If the update fails, an alert is
						// shown, editstate stays unchanged and the page returns without
						// re-binding.
						case "SaveTable_2":
							Session["Event"]=null;

							if(this.EditChildTable().Equals(false))
							{
								JSUtil.Alert(this,"修改出错，请重试！");
								Session["myNUM"]=null;
								return;
							}
							this.ViewState["editstate"]="false";
							ShowTable(Session["myNUM"].ToString());
							Session["myNUM"]=null;
							break;
					}


				}
				else
				{
					//点击add edit刷新
					if(this.ViewState["editstate"].ToString()=="true")
					{
						this.ShowAllChildrenInAddState();
					}
				}
			}
		}

		/// <summary>
		/// Writes every row's posted values back with one parameterized UPDATE per row. The row key
		/// is the document number from hidden cell 19 plus the line number from cell 0, and the
		/// business code is fixed to '6302'. Rows are updated one at a time without a transaction,
		/// so rows written before a failing row remain written.
		/// </summary>
		private bool EditChildTable()
		{
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				//import
				string yyy8str=Request.Form[string.Format("yyy{0}_8",i)].ToString().Trim();
				// A form field missing for any row makes ToString throw here before the update
				// runs. All values are passed as strings, and SQL Server converts them to the
				// column types.
				string yyy9str=Request.Form[string.Format("yyy{0}_9",i)].ToString().Trim();
				string yyy10str=Request.Form[string.Format("yyy{0}_10",i)].ToString().Trim();
				string yyy12str=Request.Form[string.Format("yyy{0}_12",i)].ToString().Trim();
				string yyy13str=Request.Form[string.Format("yyy{0}_13",i)].ToString().Trim();
				string yyy14str=Request.Form[string.Format("yyy{0}_14",i)].ToString().Trim();
				string yyy15str=Request.Form[string.Format("yyy{0}_15",i)].ToString().Trim();
				string yyy16str=Request.Form[string.Format("yyy{0}_16",i)].ToString().Trim();
				string yyy17str=Request.Form[string.Format("yyy{0}_17",i)].ToString().Trim();
				//datagrip
				string datagrip19str=DataGridPro1.theDataGrid.Items[i].Cells[19].Text.ToString().Trim();
				string datagrip0str=DataGridPro1.theDataGrid.Items[i].Cells[0].Text.ToString().Trim();

				//数据库操作
				SqlCommand mycmd=new SqlCommand();
				mycmd.Connection=sqlConnection1;
				mycmd.CommandText=@"UPDATE 仓储库存_调整子表 SET 单价=@p0, 含税单价=@p1, 金额=@p2, 税额=@p3, 价税合计=@p4, 原因码=@p5, 发票号码=@p6, 发票日期=@p7, 税率=@p8 WHERE 仓储库存_调整子表.业务编号 = '6302' AND 仓储库存_调整子表.单据编号=@p9 AND 仓储库存_调整子表.行号=@p10 ";
				mycmd.Parameters.Add(new SqlParameter("@p0",yyy8str));
				mycmd.Parameters.Add(new SqlParameter("@p1",yyy9str));
				mycmd.Parameters.Add(new SqlParameter("@p2",yyy10str));
				mycmd.Parameters.Add(new SqlParameter("@p3",yyy12str));
				mycmd.Parameters.Add(new SqlParameter("@p4",yyy13str));
				mycmd.Parameters.Add(new SqlParameter("@p5",yyy14str));
				mycmd.Parameters.Add(new SqlParameter("@p6",yyy15str));
				mycmd.Parameters.Add(new SqlParameter("@p7",yyy16str));
				mycmd.Parameters.Add(new SqlParameter("@p8",yyy17str));
				mycmd.Parameters.Add(new SqlParameter("@p9",datagrip19str));
				mycmd.Parameters.Add(new SqlParameter("@p10",datagrip0str));
				sqlConnection1.Open();
				try
				{
					mycmd.ExecuteNonQuery();
				}
				catch(Exception e)
				{
					// On failure, the message from the exception is shown to the user and the
					// method stops, so the remaining rows are not attempted.
					JSUtil.Alert(this,@"更新数据库出错，请重新再试！"+e.Message);
					sqlConnection1.Close();
					return false;
				}
				sqlConnection1.Close();

			}
			return true;
		}

		#region Web Form 设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit so the Init handler is attached before
			// the Init event is raised.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.directcomein_main2_Init);

		}
		#endregion

		/// <summary>
		/// Columns are added on every request during Init, so the grid has its structure before
		/// view state and postback data are processed. Each column's DataField equals its header
		/// text, so the stored procedure must return columns with exactly these 20 names in this
		/// order. The cell indices used throughout this page depend on that order.
		/// </summary>
		private void directcomein_main2_Init(object sender, System.EventArgs e)
		{
			this.DataGridPro1.theDataGrid.ItemDataBound+=new DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);
			this.DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			this.DataGridPro1.PageSize=50000;
			BoundColumn myBoundColumn;
			string[] columnsName={"行号","物料编号","物料名称","物料规格","采购订单号","采购订单行号","库存单位","验收数量","不含税单价","含税单价","原币不含税金额","本币不含税金额","税额","价税合计","原因码","发票号码","发票日期","税率","业务编号","单据编号"};
			
			this.DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			for(int i=0;i<=columnsName.GetUpperBound(0);i++)
			{
				myBoundColumn=new BoundColumn();
				myBoundColumn.HeaderText=columnsName[i];
				myBoundColumn.DataField=columnsName[i];
				this.DataGridPro1.theDataGrid.Columns.Add(myBoundColumn);
			}
			// Widths are given for the first five columns only.
			this.DataGridPro1.szColumnsWidth="60,100,180,180,70";
			// Columns 18 and 19 are hidden from view, but they are still bound, which is why
			// EditChildTable can read cell 19.
			for(int i=18;i<20;i++)
			{
				this.DataGridPro1.theDataGrid.Columns[i].Visible=false;
			}

		}
	}
}
