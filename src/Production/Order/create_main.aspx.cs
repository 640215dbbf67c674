/*
 * A detail form for unreviewed production-order lines, driven by its two sibling frames through
 * one-shot session keys. Page_Load first looks for a selected line, which it shows read-only and
 * remembers in view state. Otherwise it takes a pending Event and dispatches it, removing each key
 * as soon as it is read so a refresh does not repeat the action. ViewState "Mode" and "Prefix"
 * carry the pending operation and the number prefix from the command that starts it to the later
 * Save. After a save or delete the page sets ShowNew_Order and submits the left frame.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace brametra.Production.Order
{
	/// <summary>
	/// create_main 的摘要说明：生产订单录入的详细页。
	/// create_left 选中订单行后以 Session["DataGridSelection"]（"订单号,行号"）提交本页；
	/// create_top 以 Session["Event"] 传来 Add / Edit / Save / Delete（Session["EventArg"] 为订单号）/ Back。
	/// 新订单号取本人可用的 MOM 前缀的当前编号（系统数据_单据编号，同 editorder_main），
	/// 存入 生产控制_未审订单（状态 '1'、共同状态 'N'，create_left 列出的就是这些行）。
	/// </summary>
	public class create_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtno;
		protected System.Web.UI.WebControls.TextBox txtseq;
		protected System.Web.UI.WebControls.TextBox txtpart;
		protected System.Web.UI.WebControls.TextBox txtpartName;
		protected System.Web.UI.WebControls.TextBox txtqty;
		protected System.Web.UI.WebControls.TextBox txtreldate;
		protected System.Web.UI.WebControls.TextBox txtduedate;
		protected System.Web.UI.WebControls.TextBox txtvendor;
		protected System.Web.UI.WebControls.TextBox txtalcloc;
		protected System.Web.UI.WebControls.TextBox txtprloc;
		protected System.Web.UI.WebControls.TextBox txtSaleno;
		protected System.Web.UI.WebControls.TextBox txtSaleseq;

		SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if(!IsPostBack)
			{
				// Inputs start read-only, and only Add or Edit unlocks them.
				Enable_theTextbox(false);
			}
			// A selection takes priority over any pending Event. Returning here leaves
			// Session["Event"] in place for a later load.
			if(Session["DataGridSelection"]!=null)
			{
				this.ViewState["KeyWord"]=Session["DataGridSelection"].ToString();
				Session.Remove("DataGridSelection");
				// The key is "order number,line number". For example, "AB0000042,3" splits into
				// {"AB0000042","3"}, and the second part must parse as an integer in ShowData.
				ShowData(((string)this.ViewState["KeyWord"]).Split(','));
				Enable_theTextbox(false);
				return;
			}
			if(Session["Event"]==null)
				return;
			string strEvent=Session["Event"].ToString();
			Session.Remove("Event");
			switch(strEvent)
			{
				case "Add":
					Clear_theTextbox();
					// Mode is set and the inputs are unlocked only if a number could be allocated;
					// otherwise the form stays cleared and locked.
					if(New_Ordernumber())
					{
						this.ViewState["Mode"]="Add";
						Enable_theTextbox(true);
					}
					break;
				case "Edit":
					// Edit needs a displayed order, so on an empty form the command is ignored.
					if(txtno.Text.Trim()!="")
					{
						this.ViewState["Mode"]="Edit";
						Enable_theTextbox(true);
					}
					break;
				case "Save":
					Save_Order();
					break;
				case "Delete":
					if(Session["EventArg"]!=null)
						Delete_Order(Session["EventArg"].ToString());
					// EventArg is removed whether or not it was set, so an old argument never
					// reaches a later delete.
					Session.Remove("EventArg");
					break;
				case "Back":
					// Back drops Mode, so Save does nothing until Add or Edit is issued again.
					this.ViewState.Remove("Mode");
					Clear_theTextbox();
					Enable_theTextbox(false);
					break;
			}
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
		}
		#endregion

		//显示选中的订单行
		private void ShowData(string[] strKey)
		{
			// The inner join with the material master means a line whose 物料编号 has no master row is
			// not found, and the form stays blank.
			SqlCommand cmd=new SqlCommand("select u.生产订单号,u.行号,u.物料编号,b.物料名称,u.生产数量,u.开工日期,u.完工日期,u.生产部门,u.领料仓库,u.预入仓库,u.销售订单号,u.销售订单行号 from 生产控制_未审订单 u,物料档案_基本档案 b where b.物料编号=u.物料编号 and u.生产订单号=@no and u.行号=@seq",sqlConnection1);
			cmd.Parameters.Add("@no",SqlDbType.NVarChar).Value=strKey[0].Trim();
			cmd.Parameters.Add("@seq",SqlDbType.Int).Value=int.Parse(strKey[1].Trim());
			sqlConnection1.Open();
			SqlDataReader dr=cmd.ExecuteReader();
			// The form is cleared before reading, so a missing row leaves every box empty instead
			// of showing the previous line.
			Clear_theTextbox();
			if(dr.Read())
			{
				txtno.Text=dr[0].ToString().Trim();
				txtseq.Text=dr[1].ToString().Trim();
				txtpart.Text=dr[2].ToString().Trim();
				txtpartName.Text=dr[3].ToString().Trim();
				txtqty.Text=dr[4].ToString().Trim();
				// Dates may be null. ToShortDateString uses the request's current culture, which
				// DateTime.Parse in Save_Order also uses to read them back.
				txtreldate.Text=dr.IsDBNull(5)?"":((DateTime)dr[5]).ToShortDateString();
				txtduedate.Text=dr.IsDBNull(6)?"":((DateTime)dr[6]).ToShortDateString();
				txtvendor.Text=dr[7].ToString().Trim();
				txtalcloc.Text=dr[8].ToString().Trim();
				txtprloc.Text=dr[9].ToString().Trim();
				txtSaleno.Text=dr[10].ToString().Trim();
				txtSaleseq.Text=dr[11].ToString().Trim();
			}
			dr.Close();
			sqlConnection1.Close();
		}

		//取新订单号：本人可用的 MOM 前缀 + 当前编号，共 9 位
		private bool New_Ordernumber()
		{
			// Picks a MOM, level-2 number range assigned to the current user that is still below
			// its 结束编号 and has 禁用='N'. If several ranges match, the first row returned is used.
			SqlCommand cmd=new SqlCommand("select n.前缀,n.当前编号,n.结束编号 from 系统数据_单据用户 u,系统数据_单据编号 n where u.组别='MOM' and n.组别='MOM' and n.级数=2 and n.前缀=u.前缀 and u.用户帐号=@uid and n.当前编号<n.结束编号 and n.禁用='N'",sqlConnection1);
			cmd.Parameters.Add("@uid",SqlDbType.NVarChar).Value=Session["uid"].ToString();
			sqlConnection1.Open();
			SqlDataReader dr=cmd.ExecuteReader();
			string strPrev=null;
			string strCurrent=null;
			if(dr.Read())
			{
				strPrev=dr[0].ToString().Trim();
				strCurrent=dr[1].ToString().Trim();
			}
			dr.Close();
			sqlConnection1.Close();
			if(strPrev==null)
			{
				JSUtil.Alert(this,"没有可用的生产订单号前缀，请先预设订单前缀！");
				return false;
			}
			// The number is the prefix followed by the current number, left-padded with zeros to 9
			// characters. For example, prefix "AB" and current 42 give "AB" + "0000042" =
			// "AB0000042". A longer current number is not cut.
			txtno.Text=strPrev+strCurrent.PadLeft(9-strPrev.Length,'0');
			txtseq.Text="1";
			// The prefix is kept so Save_Order can advance the same counter after the insert. The
			// counter is not advanced here, so Back leaves the number unused.
			this.ViewState["Prefix"]=strPrev;
			return true;
		}

		//检查输入并保存（新增或修改）
		private void Save_Order()
		{
			// Save is ignored unless Add or Edit came first.
			if(this.ViewState["Mode"]==null)
				return;
			string strType=null;
			SqlCommand cmd=new SqlCommand("select 购制 from 物料档案_基本档案 where 物料编号=@part",sqlConnection1);
			cmd.Parameters.Add("@part",SqlDbType.NVarChar).Value=txtpart.Text.Trim();
			sqlConnection1.Open();
			// ExecuteScalar returns null when no material row matches, which serves as the
			// not-found check. The 购制 value becomes the line's 类型.
			object oType=cmd.ExecuteScalar();
			sqlConnection1.Close();
			if(oType==null)
			{
				JSUtil.Alert(this,"您输入的物料编号不存在！");
				return;
			}
			strType=oType.ToString().Trim();
			decimal dQty;
			DateTime dtStart,dtEnd;
			try
			{
				dQty=decimal.Parse(txtqty.Text.Trim());
				dtStart=DateTime.Parse(txtreldate.Text.Trim());
				dtEnd=DateTime.Parse(txtduedate.Text.Trim());
			}
			catch
			{
				JSUtil.Alert(this,"生产数量、开工日期和完工日期必须正确输入！");
				return;
			}
			// A quantity of zero or less, or a start later than the end, is rejected; equal dates
			// pass.
			if(dQty<=0 || dtStart>dtEnd)
			{
				JSUtil.Alert(this,"生产数量应大于零，开工日期不能晚于完工日期！");
				return;
			}
			// The lookup command is reused, so its @part parameter is cleared before the write
			// parameters are added.
			cmd.Parameters.Clear();
			// The insert takes 库存单位 from 物料档案_数量档案 through INSERT ... SELECT, so when the material
			// has no quantity row nothing is inserted and nRows is 0.
			if((string)this.ViewState["Mode"]=="Add")
				cmd.CommandText="insert into 生产控制_未审订单 (生产订单号,行号,物料编号,生产数量,开工日期,完工日期,生产部门,领料仓库,预入仓库,销售订单号,销售订单行号,库存单位,类型,状态,共同状态,创建人,创建日期,修改人,修改日期) select @no,@seq,@part,@qty,@start,@end,@dept,@alcloc,@prloc,@saleno,@saleseq,库存单位,@type,'1','N',@uid,GETDATE(),@uid,GETDATE() from 物料档案_数量档案 where 物料编号=@part";
			else
				cmd.CommandText="update 生产控制_未审订单 set 物料编号=@part,生产数量=@qty,开工日期=@start,完工日期=@end,生产部门=@dept,领料仓库=@alcloc,预入仓库=@prloc,销售订单号=@saleno,销售订单行号=@saleseq,类型=@type,修改人=@uid,修改日期=GETDATE() where 生产订单号=@no and 行号=@seq";
			cmd.Parameters.Add("@no",SqlDbType.NVarChar).Value=txtno.Text.Trim();
			cmd.Parameters.Add("@seq",SqlDbType.Int).Value=int.Parse(txtseq.Text.Trim());
			cmd.Parameters.Add("@part",SqlDbType.NVarChar).Value=txtpart.Text.Trim();
			cmd.Parameters.Add("@qty",SqlDbType.Decimal).Value=dQty;
			cmd.Parameters.Add("@start",SqlDbType.DateTime).Value=dtStart;
			cmd.Parameters.Add("@end",SqlDbType.DateTime).Value=dtEnd;
			// Department and warehouse boxes may hold "code.name", and only the text before the
			// first dot is stored. For example, "W01.Main" stores "W01".
			cmd.Parameters.Add("@dept",SqlDbType.NVarChar).Value=txtvendor.Text.Trim().Split('.')[0];
			cmd.Parameters.Add("@alcloc",SqlDbType.NVarChar).Value=txtalcloc.Text.Trim().Split('.')[0];
			cmd.Parameters.Add("@prloc",SqlDbType.NVarChar).Value=txtprloc.Text.Trim().Split('.')[0];
			cmd.Parameters.Add("@saleno",SqlDbType.NVarChar).Value=txtSaleno.Text.Trim();
			// An empty sales line number is stored as NULL; any other text must be an integer.
			cmd.Parameters.Add("@saleseq",SqlDbType.Int).Value=txtSaleseq.Text.Trim()==""?(object)DBNull.Value:int.Parse(txtSaleseq.Text.Trim());
			cmd.Parameters.Add("@type",SqlDbType.NVarChar).Value=strType;
			cmd.Parameters.Add("@uid",SqlDbType.NVarChar).Value=Session["uid"].ToString();
			sqlConnection1.Open();
			int nRows=cmd.ExecuteNonQuery();
			// The counter advances only after a successful Add insert, on the same open
			// connection.
			if(nRows>0 && (string)this.ViewState["Mode"]=="Add")
			{
				cmd.Parameters.Clear();
				cmd.CommandText="update 系统数据_单据编号 set 当前编号=当前编号+1 where 组别='MOM' and 级数=2 and 前缀=@prefix";
				cmd.Parameters.Add("@prefix",SqlDbType.NVarChar).Value=(string)this.ViewState["Prefix"];
				cmd.ExecuteNonQuery();
			}
			sqlConnection1.Close();
			// In Edit mode, 0 means no row had this order number and line number.
			if(nRows==0)
			{
				JSUtil.Alert(this,"保存失败，请检查物料的数量档案！");
				return;
			}
			this.ViewState.Remove("Mode");
			Enable_theTextbox(false);
			Session.Add("ShowNew_Order","yes");
			JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].create_left");
		}

		//删除整张未审核的订单
		private void Delete_Order(string strNo)
		{
			// This removes every line of the order whose 共同状态 is 'N', not only the displayed line.
			SqlCommand cmd=new SqlCommand("delete from 生产控制_未审订单 where 生产订单号=@no and 共同状态='N'",sqlConnection1);
			cmd.Parameters.Add("@no",SqlDbType.NVarChar).Value=strNo;
			sqlConnection1.Open();
			cmd.ExecuteNonQuery();
			sqlConnection1.Close();
			Clear_theTextbox();
			Enable_theTextbox(false);
			Session.Add("ShowNew_Order","yes");
			JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].create_left");
		}

		private void Clear_theTextbox()
		{
			foreach(TextBox t in new TextBox[]{txtno,txtseq,txtpart,txtpartName,txtqty,txtreldate,txtduedate,txtvendor,txtalcloc,txtprloc,txtSaleno,txtSaleseq})
				t.Text="";
		}

		private void Enable_theTextbox(bool bEnable)
		{
			foreach(TextBox t in new TextBox[]{txtpart,txtqty,txtreldate,txtduedate,txtvendor,txtalcloc,txtprloc,txtSaleno,txtSaleseq})
			{
				t.ReadOnly=!bEnable;
				t.BackColor=bEnable?Color.FromName("Window"):Color.FromName("Silver");
			}
			// Order number, line number and material name stay read-only in every mode, because
			// they are filled by code rather than typed.
			txtno.ReadOnly=true;
			txtseq.ReadOnly=true;
			txtpartName.ReadOnly=true;
		}
	}
}
