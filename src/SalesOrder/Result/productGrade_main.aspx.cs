/*
 * Shows the year, product id and product name for the left grid's selection and drives adding a
 * new record. Each load first checks the login and, on the first request, locks and clears the
 * fields. It then fills the fields from strLeft, or clears them when strLeft is empty, before
 * handling the Event query value. Add unlocks the fields with the current year, and ShowAll
 * redisplays the current values read-only. AddSave validates the input, rejects duplicates, stores
 * year and id in Session "txtValue" and submits the below frame with Event=AddSave. A Session
 * "BomID" value pre-fills the product id once and is then removed.
 */
using System;
using System.Web.UI.WebControls;

namespace brametra.SalesOrder.Result
{
	/// <summary>
	/// 销售订单统计-产品
	/// </summary>
	public class productGrade_main : System.Web.UI.Page
	{
        #region "Windows 窗体设计器生成的代码"

        protected override void OnInit(EventArgs e)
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
            this.Init += new System.EventHandler(this.productGrade_main_Init);
        }

        #endregion

		#region "成员变量,属性,私有函数定义"

		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtProductID;
		protected System.Web.UI.WebControls.TextBox txtYear;
		protected System.Web.UI.WebControls.TextBox txtProductName;
        #endregion

		#region "Windows 窗体设计"

		/// <summary>
		/// 处理页面加载事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Page_Load(object sender, System.EventArgs e)
		{	 
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return ;
			}
			if (!IsPostBack)
			{
				DisableAll();
				SetNone();
			}
			//左边隐含控件值
		    if (Request.QueryString["strLeft"] != null)
			{
                // An empty strLeft is what productGrade_left sends after a delete, so the fields
                // are cleared.
                if (Request.QueryString["strLeft"].ToString().Trim() == "")
				{
					JSUtil.ExecuteBlock(this, "productGrade_main.action=\"productGrade_main.aspx\"");
					SetNone();
				}
				else
				{
                    JSUtil.ExecuteBlock(this, "productGrade_main.action=\"productGrade_main.aspx\"");                    
                    string strText = Request.QueryString["strLeft"];
					string[] strTemp = new string[2];
					// Character code 2 is accepted as a second separator alongside ";".
					char chrSplitterChar = Convert.ToChar(2);
					// Splitting "A;B" gives {"A","B"}. A value without either separator gives a
					// single element, and SetValue then reads index 1.
					strTemp = strText.Split(';',chrSplitterChar);
					ShowAll(strTemp);
				}
			}
			// Runs after the strLeft handling, so an Event in the same request overrides the
			// values shown from strLeft.
			EventDealWith();
            //处理从BOM产品资料维护和易购了解产品档案跳转过来的请求
            if (Session["BomID"] != null)
            {
                txtProductID.Text = Session["BomID"].ToString().Trim();
                // Reuses the text-change logic with null arguments to validate the id and fill the
                // product name.
                txtProductID_TextChanged(null, null);
                // Removing the key makes the pre-fill apply only on the first load after it was
                // set.
                Session.Remove("BomID");
            }

		}

		/// <summary>
		/// 根据Event的值处理事件
		/// </summary>
		private void EventDealWith()
		{
			if(Request.QueryString["Event"] != null)
			{
				switch(Request.QueryString["Event"].ToString())
				{
					case "AddSave":     //新增时保存资料
                        JSUtil.ExecuteBlock(this, "productGrade_main.action=\"productGrade_main.aspx\"");                        
						if(InspectSaveData())
						{
                            // int.Parse runs only after InspectSaveData has passed the year
                            // through IVUtil.InspectYear.
                            if (!InspectRepeatRecord(int.Parse(txtYear.Text.ToString().Trim()), txtProductID.Text.ToString().Trim()))
							{
								string[] strTemp = new string[2];
                                strTemp[0] = txtYear.Text.ToString().Trim();
                                strTemp[1] = txtProductID.Text.ToString().Trim();
                                // The trimmed year and id are handed through Session for the below
                                // frame's AddSave request.
                                Session.Add("txtValue",strTemp);
								JSUtil.ExecuteStartup(this, "parent.frames[\"frame_below\"].productGrade_below.action=\"productGrade_below.aspx?Event=AddSave\";");
								JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].productGrade_below");
								// Returns straight after handing off, so the below frame carries
								// out the save.
								return ;
							}
							else
							{
								// A duplicate stops the save with an alert and leaves the fields
								// editable for correction.
								JSUtil.Alert(this,"资料重复，请重新输入！");
								return ;
							}
						}
                        break;
					case "Add":
                        JSUtil.ExecuteBlock(this, "productGrade_main.action=\"productGrade_main.aspx\"");                        
						SetNone();
						EnabledAll();
						// Clears any Event left in session, so it is not acted on again.
						Session["Event"] = null;
						break;
					case "ShowAll":
                        JSUtil.ExecuteBlock(this, "productGrade_main.action=\"productGrade_main.aspx\"");                        
                        string[] strTemp1 = new string[2];
                        // Rebuilds the key from the posted text boxes rather than from strLeft,
                        // then shows it read-only.
                        strTemp1[0] = txtYear.Text.ToString().Trim();
                        strTemp1[1] = txtProductID.Text.ToString().Trim();
						ShowAll(strTemp1);
						break;
				}
			}
		}

		/// <summary>
		/// 将所有控件置为可用
		/// </summary>
		private void EnabledAll()
		{
			txtProductID.ReadOnly=false;
			txtProductID.BackColor=System.Drawing.Color.White;
			// The product name stays read-only even in edit mode, because it is always looked up
			// from the product id.
			txtProductName.BackColor=System.Drawing.Color.Silver;
			txtProductName.ReadOnly=true;
			txtYear.ReadOnly=false;
			txtYear.BackColor=System.Drawing.Color.White;
            // A new record defaults to the current calendar year.
            txtYear.Text = System.DateTime.Today.Year.ToString();
		}
		/// <summary>
		///  将所有控件置为不可用
		/// </summary>
		private void DisableAll()
		{
            txtProductID.ReadOnly = true;
			txtProductID.BackColor=System.Drawing.Color.Silver;
			txtProductName.BackColor=System.Drawing.Color.Silver;
			txtProductName.ReadOnly=true;
            txtYear.ReadOnly = true;
			txtYear.BackColor=System.Drawing.Color.Silver;
		}

		/// <summary>
		/// 置所有控件值为空
		/// </summary>
		private void SetNone()
		{
			txtProductID.Text="";
			txtProductName.Text="";            
			txtYear.Text="";
		}

		/// <summary>
		/// 显示记录
		/// </summary>
		/// <param name="strTemp">左边点击的字符</param>
		private void ShowAll(string[] strTemp)
		{
			DisableAll();
			SetValue(strTemp);
		}

		/// <summary>
		/// 给所有控件赋值
		/// </summary>
		/// <param name="strTemp">左边点击的字符</param>
		private void SetValue(string[] strTemp)
		{
			txtYear.Text = strTemp[0];
            txtProductID.Text = strTemp[1];
			// The name is looked up from the product id, not taken from the caller's array.
			txtProductName.Text = GNUtil.GetProductNameByProductID(strTemp[1].Trim());
		}
        #endregion

		#region "内部函数处理"
        /// <summary>
        /// 输入资料前，检查数据的准确性
        /// </summary>
        /// <returns>准确true不是false</returns>
        private bool InspectSaveData()
        {
            if (!IVUtil.InspectProductID(txtProductID.Text.ToString().Trim()))
            {
                JSUtil.Alert(this, " 输入有误！");
                JSUtil.ExecuteStartup(this, "window.document.all.txtProductID.focus();\n window.document.all.txtProductID.select();");
                return false;
            }
            if (!IVUtil.InspectYear(txtYear.Text.ToString().Trim()))
            {
                JSUtil.Alert(this, " 输入有误！");
                JSUtil.ExecuteStartup(this, "window.document.all.txtYear.focus();\n window.document.all.txtYear.select();");
                return false;
            }
            return true;

        }

        /// <summary>
        /// 为了防止重复输入
        /// </summary>
        /// <param name="iYear">年份</param>
        /// <param name="strProductID">产品ID</param>
        /// <returns></returns>
        private bool InspectRepeatRecord(int iYear, string strProductID)
        {
            bool flag = false;
            // The year goes in as an integer and the product id has its apostrophes doubled before
            // being quoted. For example, O'K becomes 'O''K'.
            string strSQL = string.Format("select  *  from   销售订单_产品分析  where 年={0} and  物料编号='{1}'", iYear, strProductID.Replace("'", "''"));

            DBZenberia theBD = new DBZenberia();

            // The count returned by ExecuteSelectCommand is read as the number of matching rows:
            // below 1 means no duplicate.
            int icounts = theBD.ExecuteSelectCommand(strSQL, "销售订单_产品分析");
            if (icounts < 1)
            {
                return flag;
            }

            return true;    //返回true
        }
        #endregion

        private void productGrade_main_Init(object sender, System.EventArgs e)
        {
            //"产品编号"文本框绑定双击事件
            txtProductID.Attributes.Add("Ondblclick", "dblClickProductID()");
            txtProductID.Attributes.Add("title", "双击选择");
        }

        private void txtProductID_TextChanged(object sender, System.EventArgs e)
        {
            if (txtProductID.Text != "")
            {
                if (!IVUtil.InspectProductID(txtProductID.Text.ToString().Trim()))
                {
                    JSUtil.Alert(this, "您输入的产品编号有误！");
                    JSUtil.ExecuteStartup(this, "window.document.all.txtProductID.focus();\n window.document.all.txtProductID.select(); ");
                    return;
                }
                //更新产品名称
                txtProductName.Text = GNUtil.GetProductNameByProductID(txtProductID.Text.ToString().Trim());
                //执行下一控件的获取焦点操作
                JSUtil.ExecuteStartup(this, "parent.frames[\"frame_below\"].productGrade_below.document.all['Row'+'0'+'Column'+'1'].focus();");
            }
            else  //文本框中为空不处理
                txtProductName.Text = "";
        }

        private void txtYear_TextChanged(object sender, System.EventArgs e)
        {
            // An empty year is not checked here; InspectSaveData checks it on save.
            if (txtYear.Text != "" && !IVUtil.InspectYear(txtYear.Text.ToString().Trim()))
            {
                JSUtil.Alert(this, "您输入的年份有误！");
                JSUtil.ExecuteStartup(this, "window.document.all.txtYear.focus();\n window.document.all.txtYear.select(); ");
            }
        }
    }
}
