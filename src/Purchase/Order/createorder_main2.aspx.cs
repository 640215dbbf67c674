/*
 * Shows and edits the detail lines of one purchase order in a frame, keeping the lines as a
 * DataTable in ViewState["Lines"] and the edit mode as the presence of ViewState["Editing"]. Every
 * postback first copies typed input boxes back into that table, then Page_Load takes one path: a
 * leftkey query loads a stored order read-only, Session["shownoneinmain2"] starts an empty
 * editable table, or a one-shot Session["Event"] adds, deletes, loads or saves lines. ShowLines is
 * the one place that stores the table, sets the mode and rebinds, and ItemDataBound reads the mode
 * to draw inputs. SaveOrder validates all lines, then writes the header from
 * Session["createorder_head"] and the lines in one transaction.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace brametra.Purchase.Order
{
	/// <summary>
	/// createorder_main2 的摘要说明：采购订单录入的明细页。
	/// ?leftkey=订单号 显示该订单的明细（只读）；增加时 createorder_top 设 Session["shownoneinmain2"]，本页换成空明细可输入；
	/// Session["Event"]：AddChild（hiddenText 带来表头的税率）加一行，DeleteChild 删去选中的行（无选中时删最后一行），
	/// EditChild（createorder_main1 修改时）读出订单明细可输入，SaveChild（createorder_main1 检查过表头，
	/// 表头在 Session["createorder_head"]）检查明细后把表头和明细一起写入。明细在输入框中，每次回发先读回 ViewState 的表。
	/// </summary>
	public class createorder_main2 : System.Web.UI.Page
	{
		protected System.Web.UI.HtmlControls.HtmlInputHidden hiddenText;
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// Each method opens this connection and closes it before returning, so the calls must not
		/// overlap; SaveOrder closes it before LoadLines reopens it.
		/// </summary>
		SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		//明细中可输入的列及其输入框的名称
		private static readonly string[] InputColumns={"物料编号","数量","预交日期","销售订单号"};
		/// <summary>
		/// Parallel to InputColumns: entry k names the form field for column k, suffixed with the
		/// row index, so both arrays must keep the same length and order.
		/// </summary>
		private static readonly string[] InputNames={"part","qty","date","so"};

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// A first request always shows an empty read-only table; query string and session
			// flags are acted on only during postbacks.
			if(!IsPostBack)
			{
				ShowLines(NewTable(),false);
				return;
			}
			// Runs before any branch so typed values are already in Lines when rows are added,
			// removed or saved; it must come before DeleteChild, because removing a row shifts the
			// indices carried by the field names.
			ReadInputs();
			// A leftkey request wins over every session flag, and a pending Event is left in the
			// session.
			if(Request.QueryString["leftkey"]!=null)
			{
				ShowLines(LoadLines(Request.QueryString["leftkey"].Trim()),false);
				return;
			}
			// The flag is removed on first use, so only one postback gets the fresh table.
			if(Session["shownoneinmain2"]!=null)
			{
				Session.Remove("shownoneinmain2");
				ShowLines(NewTable(),true);
				return;
			}
			// With no Event, the current table is redisplayed in its current mode, keeping typed
			// values.
			if(Session["Event"]==null)
			{
				ShowLines(Lines,Editing);
				return;
			}
			DataTable dt=Lines;
			switch(Session["Event"].ToString())
			{
				case "AddChild":
					Session.Remove("Event");
					if(Editing)
					{
						this.ViewState["Cess"]=hiddenText.Value;
						DataRow row=dt.NewRow();
						int nMax=0;
						foreach(DataRow r in dt.Rows)
							nMax=Math.Max(nMax,(int)r["行号"]);
						row["行号"]=nMax+1;
						row["状态"]="NA";
						dt.Rows.Add(row);
					}
					break;
				case "DeleteChild":
					Session.Remove("Event");
					if(Editing && dt.Rows.Count>0)
					{
						// Removes the first selected row, or the last row when none is selected:
						// with three rows and no selection, index 2 goes.
						int iRow=DataGridPro1.SelectedItemCount>0?DataGridPro1.GetFirstSelectedItemIndex():dt.Rows.Count-1;
						dt.Rows.RemoveAt(iRow);
					}
					break;
				case "EditChild":
					Session.Remove("Event");
					// A missing edit value reaches LoadLines as null and is sent as an empty order
					// number.
					ShowLines(LoadLines(Request.QueryString["edit"]),true);
					return;
				case "SaveChild":
					Session.Remove("Event");
					// The header leaves the session only after a successful save; after a failed
					// check the lines stay editable for another try.
					if(Editing && Session["createorder_head"]!=null && SaveOrder((Hashtable)Session["createorder_head"],dt))
					{
						Session.Remove("createorder_head");
						// Returns without rebinding because SaveOrder has already reloaded the
						// saved lines read-only.
						return;
					}
					break;
			}
			ShowLines(dt,Editing);
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.createorder_main2_Init);
		}
		#endregion

		private void createorder_main2_Init(object sender, System.EventArgs e)
		{
			// Columns are built in Init on every request, in the same order as NewTable's columns,
			// which ItemDataBound relies on when it uses a table column index as the cell index.
			DataGridPro1.theDataGrid.ItemDataBound+=new DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			foreach(string strHeader in new string[]{"行号","物料编号","物料名称","数量","采购单位","预交日期","销售订单号","状态"})
			{
				BoundColumn bc=new BoundColumn();
				bc.HeaderText=strHeader;
				bc.DataField=strHeader;
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}

		private DataTable Lines
		{
			// Falls back to a fresh empty table when nothing has been stored yet.
			get { return this.ViewState["Lines"]==null?NewTable():(DataTable)this.ViewState["Lines"]; }
		}

		private bool Editing
		{
			get { return this.ViewState["Editing"]!=null; }
		}

		private DataTable NewTable()
		{
			// 行号 is an int so AddChild can take the maximum; 数量 and 预交日期 are kept as text and
			// parsed only in SaveOrder.
			DataTable dt=new DataTable("Lines");
			dt.Columns.Add("行号",typeof(int));
			foreach(string strName in new string[]{"物料编号","物料名称","数量","采购单位","预交日期","销售订单号","状态"})
				dt.Columns.Add(strName,typeof(string));
			return dt;
		}

		private void ShowLines(DataTable dt,bool bEdit)
		{
			// Storing the table before binding makes the next postback see exactly what was drawn.
			this.ViewState["Lines"]=dt;
			if(bEdit)
				this.ViewState["Editing"]=true;
			else
				this.ViewState.Remove("Editing");
			DataGridPro1.DataSource=dt;
			DataGridPro1.DataBind();
		}

		//可输入时把各列画成输入框
		private void DataGridPro1_ItemDataBound(object sender,DataGridItemEventArgs e)
		{
			if(!Editing || (e.Item.ItemType!=ListItemType.Item && e.Item.ItemType!=ListItemType.AlternatingItem))
				return;
			DataRowView rv=(DataRowView)e.Item.DataItem;
			for(int k=0;k<InputColumns.Length;k++)
			{
				int iCell=rv.DataView.Table.Columns.IndexOf(InputColumns[k]);
				// Inputs are named prefix plus row index, e.g. qty0 or so2, which is how
				// ReadInputs finds them; values are attribute-encoded so quotes in typed text keep
				// the markup intact.
				e.Item.Cells[iCell].Text=string.Format("<input type=\"text\" name=\"{0}{1}\" value=\"{2}\" style=\"WIDTH:90px\">",
					InputNames[k],e.Item.ItemIndex,HttpUtility.HtmlAttributeEncode(rv[InputColumns[k]].ToString()));
			}
		}

		//读回输入框中的明细
		private void ReadInputs()
		{
			if(!Editing)
				return;
			DataTable dt=Lines;
			// Fields absent from the post leave the stored value unchanged; present ones are
			// trimmed.
			for(int i=0;i<dt.Rows.Count;i++)
				for(int k=0;k<InputColumns.Length;k++)
					if(Request.Form[InputNames[k]+i]!=null)
						dt.Rows[i][InputColumns[k]]=Request.Form[InputNames[k]+i].Trim();
			this.ViewState["Lines"]=dt;
		}

		private DataTable LoadLines(string strNum)
		{
			DataTable dt=NewTable();
			SqlCommand cmd=new SqlCommand("select s.采购订单行号,s.物料编号,b.物料名称,s.数量,s.采购单位,s.预交日期,s.销售订单号,s.状态 from 采购进货_订单子表 s left join 物料档案_基本档案 b on b.物料编号=s.物料编号 where s.采购订单号=@num order by s.采购订单行号",sqlConnection1);
			cmd.Parameters.Add("@num",SqlDbType.NVarChar).Value=strNum==null?"":strNum;
			sqlConnection1.Open();
			SqlDataReader dr=cmd.ExecuteReader();
			while(dr.Read())
			{
				DataRow row=dt.NewRow();
				row["行号"]=Convert.ToInt32(dr[0]);
				for(int j=1;j<8;j++)
					row[j]=j==5 && !dr.IsDBNull(5)?((DateTime)dr[5]).ToShortDateString():dr[j].ToString().Trim();
				dt.Rows.Add(row);
			}
			dr.Close();
			sqlConnection1.Close();
			return dt;
		}

		//检查明细，把表头和明细一起写入；新单的前缀当前编号加一
		private bool SaveOrder(Hashtable head,DataTable dt)
		{
			if(dt.Rows.Count==0)
			{
				JSUtil.Alert(this,"请输入明细资料！");
				return false;
			}
			SqlCommand cmd=new SqlCommand("select b.物料名称,b.库存,q.采购单位,q.采购库存比 from 物料档案_基本档案 b left join 物料档案_数量档案 q on q.物料编号=b.物料编号 where b.物料编号=@part",sqlConnection1);
			cmd.Parameters.Add("@part",SqlDbType.NVarChar);
			// Holds per line, in dt.Rows order, the parsed quantity, parsed due date, 库存 and 采购库存比
			// for the insert loop.
			ArrayList extra=new ArrayList();
			sqlConnection1.Open();
			foreach(DataRow row in dt.Rows)
			{
				cmd.Parameters["@part"].Value=row["物料编号"].ToString();
				SqlDataReader dr=cmd.ExecuteReader();
				object[] values=null;
				if(dr.Read())
				{
					values=new object[4];
					dr.GetValues(values);
				}
				dr.Close();
				string strError=null;
				double dQty=0;
				DateTime dtDue=DateTime.MinValue;
				// Checks stop at the first bad line: unknown part, unparsable quantity or date,
				// then a quantity of zero or less.
				if(values==null)
					strError="物料编号不存在";
				else
				{
					try
					{
						dQty=double.Parse(row["数量"].ToString());
						dtDue=DateTime.Parse(row["预交日期"].ToString());
					}
					catch
					{
						strError="数量或预交日期输入错误";
					}
					if(strError==null && dQty<=0)
						strError="数量应大于零";
				}
				if(strError!=null)
				{
					sqlConnection1.Close();
					JSUtil.Alert(this,string.Format("第{0}行：{1}！",row["行号"],strError));
					return false;
				}
				// 物料名称 and 采购单位 are refreshed from the material master before the insert writes
				// them.
				row["物料名称"]=values[0].ToString().Trim();
				row["采购单位"]=values[2].ToString().Trim();
				extra.Add(new object[]{dQty,dtDue,values[1],values[3]});
			}
			string strNum=(string)head["采购订单号"];
			// Mode Add inserts a new header; any other mode updates an existing one.
			bool bAdd=(string)head["Mode"]=="Add";
			// Header write, line replacement and number increment share one transaction, so a
			// failure anywhere leaves the order as it was.
			SqlTransaction tran=sqlConnection1.BeginTransaction();
			cmd=new SqlCommand("",sqlConnection1,tran);
			cmd.Parameters.Add("@num",SqlDbType.NVarChar).Value=strNum;
			cmd.Parameters.Add("@type",SqlDbType.NVarChar).Value=head["采购类型"];
			cmd.Parameters.Add("@money",SqlDbType.NVarChar).Value=head["货币名称"];
			cmd.Parameters.Add("@date",SqlDbType.DateTime).Value=head["输入日期"];
			cmd.Parameters.Add("@provider",SqlDbType.NVarChar).Value=head["供应商"];
			cmd.Parameters.Add("@uid",SqlDbType.NVarChar).Value=Session["uid"].ToString();
			cmd.Parameters.Add("@cess",SqlDbType.NVarChar).Value=head["税率"];
			cmd.Parameters.Add("@store",SqlDbType.NVarChar).Value=head["收料仓库"];
			try
			{
				if(bAdd)
					cmd.CommandText="insert into 采购进货_订单主表 (采购订单号,采购类型,状态,货币名称,输入日期,供应商,采购人员,税率,收料仓库) values (@num,@type,'NA',@money,@date,@provider,@uid,@cess,@store)";
				else
					cmd.CommandText="update 采购进货_订单主表 set 采购类型=@type,货币名称=@money,输入日期=@date,供应商=@provider,税率=@cess,收料仓库=@store where 采购订单号=@num and 状态='NA'";
				// The update matches only an order still in state NA, so zero affected rows rolls
				// back the whole save.
				if(cmd.ExecuteNonQuery()==0)
					throw new Exception("该采购订单已不是未审核状态");
				// Lines are replaced wholesale: every stored line is deleted and the current table
				// inserted again.
				cmd.CommandText="delete from 采购进货_订单子表 where 采购订单号=@num";
				cmd.ExecuteNonQuery();
				cmd.CommandText="insert into 采购进货_订单子表 (采购订单号,采购订单行号,物料编号,状态,供应商,数量,采购单位,收料仓库,货币名称,采购类型,库存,采购库存比,销售订单号,预交日期,到货数量,在检数量,退货数量,验收数量) values (@num,@seq,@part,'NA',@provider,@qty,@unit,@store,@money,@type,@stock,@rate,@so,@due,0,0,0,0)";
				cmd.Parameters.Add("@seq",SqlDbType.Int);
				cmd.Parameters.Add("@part",SqlDbType.NVarChar);
				cmd.Parameters.Add("@qty",SqlDbType.Float);
				cmd.Parameters.Add("@unit",SqlDbType.NVarChar);
				cmd.Parameters.Add("@stock",SqlDbType.NVarChar);
				cmd.Parameters.Add("@rate",SqlDbType.Float);
				cmd.Parameters.Add("@so",SqlDbType.NVarChar);
				cmd.Parameters.Add("@due",SqlDbType.DateTime);
				for(int i=0;i<dt.Rows.Count;i++)
				{
					// extra[i] lines up with dt.Rows[i] because both were filled in one pass over
					// the same rows.
					object[] x=(object[])extra[i];
					cmd.Parameters["@seq"].Value=dt.Rows[i]["行号"];
					cmd.Parameters["@part"].Value=dt.Rows[i]["物料编号"];
					cmd.Parameters["@qty"].Value=x[0];
					cmd.Parameters["@unit"].Value=dt.Rows[i]["采购单位"];
					cmd.Parameters["@stock"].Value=x[2];
					cmd.Parameters["@rate"].Value=x[3]==DBNull.Value?(object)DBNull.Value:Convert.ToDouble(x[3]);
					cmd.Parameters["@so"].Value=dt.Rows[i]["销售订单号"];
					cmd.Parameters["@due"].Value=x[1];
					cmd.ExecuteNonQuery();
				}
				// Only new orders advance 当前编号 of the prefix given in the header.
				if(bAdd)
				{
					cmd.Parameters.Clear();
					cmd.CommandText="update 系统数据_单据编号 set 当前编号=当前编号+1 where 组别='PUR' and 级数=2 and 前缀=@prefix";
					cmd.Parameters.Add("@prefix",SqlDbType.NVarChar).Value=head["Prefix"];
					cmd.ExecuteNonQuery();
				}
				tran.Commit();
			}
			catch(Exception e1)
			{
				tran.Rollback();
				sqlConnection1.Close();
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+e1.Message);
				return false;
			}
			sqlConnection1.Close();
			DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,186,null,string.Format(bAdd?"采购订单增加成功！（{0}）":"采购订单修改成功！（{0}）",strNum));
			// Reloading from the database shows exactly what was stored, read-only.
			ShowLines(LoadLines(strNum),false);
			// Event ShowAll is left in the session for the left frame, which is resubmitted, while
			// main1 is sent to the saved order through leftkey.
			Session["Event"]="ShowAll";
			JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].createorder_left","createorder_left.aspx");
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main1\"].createorder_main1","createorder_main1.aspx?leftkey="+HttpUtility.UrlEncode(strNum));
			return true;
		}
	}
}
