/*
 * Edits the stored control parameters of one material item, whose ID comes from Session on first
 * load and is kept in ViewState afterwards. Page_Load reads that ID, and on a postback runs
 * CheckContent and then SaveContent. It then reloads the controls through InitContent and, after a
 * postback, submits a form in another frame. InitContent and SaveContent share the one
 * theSqlConnection field, each opening it and closing it again, and read two tables keyed by the
 * same ID.
 */
namespace brametra.PlanManage.MpsManage
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls ;
    using System.Data.SqlClient ;

	/// <summary>
	/// 这个页面是物料控制参数的编辑框架
	/// Session[] 中有物料编号
	/// </summary>
	public class mpsbill_up : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.CheckBox chkSafe;
		protected System.Web.UI.WebControls.CheckBox chkSO;
		protected System.Web.UI.WebControls.TextBox txtMax;
		protected System.Web.UI.WebControls.TextBox txtMin;
		protected System.Web.UI.WebControls.TextBox txtSafe;
		protected System.Web.UI.WebControls.TextBox txtBase;
		protected System.Web.UI.WebControls.TextBox txtPlan;
		protected System.Web.UI.WebControls.TextBox txtNeed;
		protected System.Web.UI.WebControls.TextBox txtPre;
		protected System.Web.UI.WebControls.DropDownList ddlUse;
		protected System.Web.UI.WebControls.DropDownList ddlOver;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.TextBox TextBox4;
		protected System.Web.UI.WebControls.TextBox TextBox5;
		protected System.Web.UI.WebControls.TextBox TextBox6;
		protected System.Web.UI.WebControls.TextBox TextBox7;
		protected System.Web.UI.WebControls.TextBox TextBox8;
		protected System.Web.UI.WebControls.TextBox TextBox10;
		protected System.Web.UI.WebControls.TextBox txtID;

		/// <summary>
		/// 这个网页是从表单header传来一个数据，是物料编号。
		/// 如果不是passback, check session
		/// 如果是passback, 如果检查数据没有错误，保存数据
		/// 初始化数据
		/// 如果是passback，提交表单
		/// </summary>

		/// <summary>
		/// 数据库连接
		/// </summary>
		protected SqlConnection theSqlConnection = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings ["BrametraSqlConnectionString"]);
		

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without an ID in either store the page only alerts and returns, so no data is loaded
			// and the controls stay as rendered.
			if ( (ViewState ["mpsMaterID"] == null) && (Session ["mpsMaterID"] == null))
			{
				JSUtil.Alert(this, "本网页没有得到物料编号，可能是没有点击记录行。请重新开始");
				return ;
			}

			if ((Session ["mpsMaterID"] != null) && (ViewState ["mpsMaterID"] == null))
			{
				// Copying the id into ViewState on the first load lets later postbacks keep that
				// item after the session entry is cleared, expires or names another item.
				ViewState.Add("mpsMaterID",Session ["mpsMaterID"].ToString());
			}
			// 显示物料编号
			txtID.Text = ViewState["mpsMaterID"].ToString().Trim();
			txtID.ToolTip = "您当前选择的物料编号是：" + ViewState["mpsMaterID"].ToString().Trim();

			if (IsPostBack)
			{
				// 检查数据
				try 
				{
					// CheckContent throws at the first invalid field, so SaveContent runs only
					// when every field passes; the catch alerts the message and returns before
					// InitContent, leaving the posted text in place for correction.
					CheckContent();
					// 保存数据
					SaveContent();
				}
				catch(Exception myE)
				{		
					JSUtil.Alert(this, myE.Message.ToString());		
					return ;
				}
			}

			// Runs on the first load and after a successful save, so the controls then show the
			// values as stored in the database.
			try
			{
				// 初始化数据
				InitContent ();
			}
			catch(Exception MyE)
			{
				JSUtil.Alert(this, MyE.Message.ToString());
				return ;
			}
			
			// 提交表单确保支持浏览器的前进后退键
			if (IsPostBack)
				JSUtil.SubmitForm(this,"top.frames[\"bill_mid\"].mpsbill_mid");
		}

		/// <summary>
		/// 初始化数据
		/// 
		/// 首先从两个表得到sql数据
		/// </summary>
		private void InitContent()
		{
			// The query selects by material ID; only the first row returned is used, and with no
			// row the controls keep their current text.
			string sqlString =  "select 最大订货量,最小订货量, 超过时界算法, 车间订单消耗, 考虑安全库存, 消耗算法,  MRP提前期 , 计划时界 , 需求时界 ,  订货基数    from 物料档案_控制档案 where 物料编号 = @MaterID";
			SqlDataReader myReader;
			SqlCommand myCommand = new SqlCommand(sqlString,theSqlConnection);
			myCommand.Parameters.Add(new SqlParameter("@MaterID", ViewState["mpsMaterID"].ToString().Trim()));
			theSqlConnection.Open();
			myReader = myCommand.ExecuteReader();
			if (myReader.Read()) 
			{
				txtMax.Text = myReader ["最大订货量"].ToString();
				txtMin.Text = myReader ["最小订货量"].ToString();
				txtBase.Text = myReader ["订货基数"].ToString();
				txtNeed.Text = myReader ["需求时界"].ToString();
				txtPlan.Text = myReader ["计划时界"].ToString();
				txtPre.Text  = myReader ["MRP提前期"].ToString();
				
				// A box is checked only when the stored value's trimmed, lowercased text is
				// "true"; for example "True" checks it, while "1" or an empty value leaves it
				// unchecked.
				chkSafe.Checked = (myReader ["考虑安全库存"].ToString().ToLower().Trim().Equals("true"));
				chkSO.Checked = (myReader ["车间订单消耗"].ToString().ToLower().Trim().Equals("true"));

				// FindByValue returns null when the stored value is not among the list items; the
				// list then keeps its selection.
				ListItem overItem = ddlOver.Items.FindByValue(myReader ["超过时界算法"].ToString().Trim());
				// FindByValue can match without clearing the previous selection, so the found item
				// is set Selected directly.
				if (overItem != null)
					overItem.Selected = true;
				ListItem useItem = ddlUse.Items.FindByValue(myReader ["消耗算法"].ToString().Trim());
				if (useItem != null)
					useItem.Selected = true;
			}
			// The reader must be closed before ExecuteReader is called again on the same
			// connection.
			myReader.Close ();
			
			sqlString = "select 安全库存 from 物料档案_数量档案 where 物料编号 = @MaterID";
			// Reusing myCommand keeps its @MaterID parameter, so the second query filters on the
			// same item.
			myCommand.CommandText = sqlString;
			myReader = myCommand.ExecuteReader();
			if (myReader.Read()) 
			{
				txtSafe.Text = myReader ["安全库存"].ToString().Trim();
			}
			myReader.Close();
			theSqlConnection.Close (); 
		}
		/// <summary>
		/// 保存数据
		/// </summary>
		private void SaveContent ()
		{
			// The two updates run one after the other without a transaction, so a failure in the
			// second leaves the first table already changed.
			SqlCommand myCommand = new SqlCommand ();
			theSqlConnection.Open (); 
			myCommand.Connection = theSqlConnection; 
			myCommand.CommandText = " UPDATE 物料档案_控制档案 SET 订货基数 = @Base" 
				+ ",最大订货量 = @Max" 
				+ ",最小订货量 = @Min" 
				+ ",需求时界 = @Need" 
				+ ",计划时界 = @Plan" 
				+ ",MRP提前期 = @Pre"
				+ ",考虑安全库存 = @ConsiderSafe" 
				+ ",车间订单消耗 = @SO" 
				+ ",超过时界算法 = @Over" 
				+ ",消耗算法 = @Use" 
				+ " WHERE 物料编号 = @MaterID"; 
			// Values are sent as trimmed strings; CheckContent has already parsed each of them.
			myCommand.Parameters.Add(new SqlParameter("@Base", txtBase.Text.Trim()));
			myCommand.Parameters.Add(new SqlParameter("@Max", txtMax.Text.Trim()));
			myCommand.Parameters.Add(new SqlParameter("@Min", txtMin.Text.Trim()));
			myCommand.Parameters.Add(new SqlParameter("@Need", txtNeed.Text.Trim()));
			myCommand.Parameters.Add(new SqlParameter("@Plan", txtPlan.Text.Trim()));
			myCommand.Parameters.Add(new SqlParameter("@Pre", txtPre.Text.Trim()));
			// Boolean.GetHashCode returns 1 for true and 0 for false, so each flag is written as 1
			// or 0.
			myCommand.Parameters.Add(new SqlParameter("@ConsiderSafe", chkSafe.Checked.GetHashCode()));
			myCommand.Parameters.Add(new SqlParameter("@SO", chkSO.Checked.GetHashCode()));
			myCommand.Parameters.Add(new SqlParameter("@Over", ddlOver.SelectedItem.Value.Trim()));
			myCommand.Parameters.Add(new SqlParameter("@Use", ddlUse.SelectedItem.Value.Trim()));
			myCommand.Parameters.Add(new SqlParameter("@MaterID", ViewState["mpsMaterID"].ToString().Trim()));

			try 
			{
				myCommand.ExecuteNonQuery();
			}
			catch
			{
				// The connection is closed before the wrapping exception is thrown, and Page_Load
				// shows that exception's message as an alert.
				theSqlConnection.Close (); 
				throw new Exception ("保存[物料档案_控制档案]不成功，重新开始");
			}


			// Clearing the parameters stops @MaterID from being added a second time when the
			// command is reused.
			myCommand.Parameters.Clear();
			myCommand.CommandText = "update 物料档案_数量档案 set 安全库存 = @Safe"
						+ " where 物料编号=@MaterID";
			myCommand.Parameters.Add(new SqlParameter("@Safe", txtSafe.Text.Trim()));
			myCommand.Parameters.Add(new SqlParameter("@MaterID", ViewState["mpsMaterID"].ToString().Trim()));
			try
			{
				myCommand.ExecuteNonQuery();
			}
			catch
			{
				theSqlConnection.Close ();
				throw new Exception ("保存[物料档案_数量档案]不成功，重新开始");
			}
			theSqlConnection.Close ();
		}

		/// <summary>
		/// 检查输入值的有效性
		/// </summary>
		private void CheckContent ()
		{
			// Parsing empty or non-numeric text throws, and that error's message is reported the
			// same way as a range error. Both time fences must be whole numbers from 0 to 52
			// inclusive, so 60 is rejected. The cross-checks run last: Max "5" with Min "8" passes
			// every non-negativity check but fails the max-versus-min rule.
			try 
			{
				if (Decimal.Parse(txtBase.Text) < 0.0M)
				{
					throw new Exception (txtBase.Text + "输入值无效，重新输入");
				}
				if (Decimal.Parse(txtMax.Text) < 0.0M)
				{
					throw new Exception (txtMax.Text + "输入值无效，重新输入");
				}
				if (Decimal.Parse(txtMin.Text) < 0.0M)
				{
					throw new Exception (txtMin.Text + "输入值无效，重新输入");
				}
				if (Int32.Parse(txtNeed.Text) < 0 ||Int32.Parse(txtNeed.Text) >52)
				{
					throw new Exception (txtNeed.Text + "输入值无效，重新输入");
				}
				if (Int32.Parse(txtPlan.Text) < 0 || Int32.Parse(txtPlan.Text) >52  )
				{
					throw new Exception (txtPlan.Text + "输入值无效，重新输入");
				}
				if (Decimal.Parse(txtPre.Text) < 0.0M)
				{
					throw new Exception (txtPre.Text + "输入值无效，重新输入");
				}
				if (Decimal.Parse(txtSafe.Text) < 0.0M)
				{
					throw new Exception (txtSafe.Text + "输入值无效，重新输入");
				}
				if (Decimal.Parse(txtMax.Text) < Decimal.Parse(txtMin.Text))
				{
					throw new Exception ("最大订货量必须大于等于最小订货量");
				}
				if (Int32.Parse(txtPlan.Text) < Int32.Parse(txtNeed.Text))
				{
					throw new Exception ("计划时界必须大于等于需求时界");
				}
			}
			catch (Exception myE)
			{
				// Only the message is carried forward, so Page_Load alerts the same text whether
				// the cause was a parse failure or a range check.
				throw new Exception (myE.Message.ToString());
			}
		}
		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent attaches Page_Load to the Load event before base.OnInit runs, so
		/// Page_Load is called when the page loads.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}

		

		#endregion
	}
}
