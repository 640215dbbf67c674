/*
 * Lets the user choose which grid columns are shown, their order and one sort column, working only
 * on the two list boxes until Save. First load fills lstAll from AllFields and lstShow from
 * ShowFields, and the sort list is rebuilt after every add or remove. Save writes ShowFields and
 * OrderField, sets Event to ShowAll and returns "SubmitForm", so the grid page rebuilds its
 * columns and view.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.PlanManage.MpsManage {
        /// <summary>
        /// mpsedit_setup_frame 摘要。
        /// </summary>
        public class mpsedit_setup_frame : System.Web.UI.Page {

        #region 控件声明
		protected System.Web.UI.WebControls.Button btnDown;
		protected System.Web.UI.WebControls.Button btnUp;
		protected System.Web.UI.WebControls.DropDownList ddlOrder;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Button btnAdd;
		protected System.Web.UI.WebControls.ListBox lstShow;
		protected System.Web.UI.WebControls.ListBox lstAll;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Button btnAddAll;
		protected System.Web.UI.WebControls.Button btnRemoveAll;
		protected System.Web.UI.WebControls.Button btnRemove;
         protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        #endregion

        private void Page_Load(object sender, System.EventArgs e) {
            //检查用户是否登录
            if (Session["uid"] == null || Session["uid"].ToString() == "") {
                //转向警告界面
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }

            if (!this.IsPostBack) {

                // AllFields is set by the grid page's first load. Without it both lists and the
                // sort list stay empty.
                if (Session["AllFields"] == null) {
                    return;
                }

                // 列出所有可能的字段
                string[] strarr_col = (string[])Session["AllFields"];
                int i = 0;//初始
                // GetUpperBound(0) is the last index, so the loop covers every element, including
                // index 0.
                for (; i<=strarr_col.GetUpperBound(0);i++) {
                    lstAll.Items.Add(strarr_col[i]);
                }

                // 填充Show到ListBox
                strarr_col = (string[])Session["ShowFields"];
                i = 0;//初始
                for (; i<=strarr_col.GetUpperBound(0);i++) {
                    lstShow.Items.Add(strarr_col[i]);
                }
            
                //填充可排序字段到DropDownList
                this.FillOrderField();

            }

        }

        #region Web 窗体设计器生成的代码
        protected override void OnInit(EventArgs e) {
            InitializeComponent();
            base.OnInit(e);
        }
        
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent() {    
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            this.btnAddAll.Click += new System.EventHandler(this.btnAddAll_Click);
            this.btnRemoveAll.Click += new System.EventHandler(this.btnRemoveAll_Click);
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        /// <summary>
        /// 保存、退出按钮相应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e) {
            if (sender.ToString() == "ToolbarButton - btnExit") {
                //关闭对话框
                JSUtil.CloseWindow(this);
                return;
            }
            else{
                if (sender.ToString() == "ToolbarButton - btnSave"){
                    //检查是否包含有所有的显示字段
                    if (UIUtil.GetIndex(lstShow.Items, Session["KeyField"].ToString()) == -1) {
                        JSUtil.Alert(this,"关键字段“" + Session["KeyField"].ToString() + "”必须显示！");
                        return;
                    }

                    //将ListBox控件的可视字段存入Session对象
                    string[] strarr_col = new string[lstShow.Items.Count];
                    for (int i=0; i<lstShow.Items.Count; i++) {
                           strarr_col[i] = lstShow.Items[i].Text;
                    }
                    Session.Add("ShowFields", strarr_col);

                    //将排序条件存入Session对象
                    if (ddlOrder.SelectedItem.Value != "null") {
                           Session.Add("OrderField", ddlOrder.SelectedItem.Value);
                    } else {
                           Session.Remove("OrderField");
                    }

                    //通知父窗口该对话框已关闭，且需要对顶部和表格重新进行初始化
                    Session.Add("Event", "ShowAll");
                    JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");

                    //关闭对话框
                    JSUtil.CloseWindow(this);
                }
            }
        }

        /// <summary>
        /// 填充排序字段
        /// </summary>
        private void FillOrderField() {
            // Offers only shown columns whose {*name*} marker is absent from NoOrderFields. For
            // example, NoOrderFields "{*物料规格*}" keeps that column out of the list. Clearing first
            // also drops the previous choice, and NoOrderFields must be set in session.
            ddlOrder.Items.Clear();
            ListItem t = new ListItem("不排序", "null");
            ddlOrder.Items.Add(t);
            foreach (ListItem i in lstShow.Items) {
                if (Session["NoOrderFields"].ToString().IndexOf("{*" + i.Text + "*}") == -1) {
                    ddlOrder.Items.Add(i.Text);
                }
            }
        }

        /// <summary>
        /// 添加显示列
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAdd_Click(object sender, System.EventArgs e) {
            //如果没有选择任何项则退出
            if (lstAll.SelectedIndex == -1) {
                return;
            }

            foreach (ListItem i in lstAll.Items) {
                 // FindByText keeps lstShow free of duplicates, while every selected item in a
                 // multi-selection is added.
                 if (i.Selected && lstShow.Items.FindByText(i.Text)==null) {
                       lstShow.Items.Add(i.Text);
                 }
            }

            //填充可排序字段到DropDownList
            this.FillOrderField();

        }

        /// <summary>
        /// 添加所有显示列
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAddAll_Click(object sender, System.EventArgs e) {
            foreach (ListItem i in lstAll.Items) {
                if (lstShow.Items.FindByText(i.Text) == null) {
                      lstShow.Items.Add(i.Text);
                }
            }
            //填充可排序字段到DropDownList
            this.FillOrderField();

        }

        /// <summary>
        /// 移除选定的显示列
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRemove_Click(object sender, System.EventArgs e) {
            //如果没有选择任何项则退出
            if (lstShow.SelectedIndex == -1) {
                return;
            }

            // Removing from the end means RemoveAt never shifts an item that has not been checked
            // yet.
            for (int i=lstShow.Items.Count-1; i>=0; i--) {
                 if (lstShow.Items[i].Selected) {
                     lstShow.Items.RemoveAt(i);
                 }
            }

            //填充可排序字段到DropDownList
            this.FillOrderField();
        }

        /// <summary>
        /// 移除所有显示列
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRemoveAll_Click(object sender, System.EventArgs e) {
            lstShow.Items.Clear();

            //填充可排序字段到DropDownList
            this.FillOrderField();
        }

        /// <summary>
        /// 上移
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnUp_Click(object sender, System.EventArgs e) {
            //如果没有选择任何项则退出
            if (lstShow.SelectedIndex == -1) {
                return;
            }

            // A selected item moves up one place only when the item above it is unselected, so a
            // selected block at the top stays where it is. For example, [A, B*, C*] becomes [B*,
            // A, C*] at i=1 and [B*, C*, A] at i=2.
            for (int i=1; i<lstShow.Items.Count; i++) {
                  if (lstShow.Items[i].Selected && lstShow.Items[i-1].Selected == false) {
                      ListItem theItem = lstShow.Items[i];
                      lstShow.Items.RemoveAt(i);
                      lstShow.Items.Insert(i-1,theItem);
                  }
            }

        }

        /// <summary>
        /// 下移
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDown_Click(object sender, System.EventArgs e) {
            //如果没有选择任何项则退出
             if (lstShow.SelectedIndex == -1) {
                return;
            }

            // Mirrors the move up, scanning from the bottom so an item moved down is not checked
            // again. For example, [A*, B*, C] becomes [A*, C, B*] at i=1 and [C, A*, B*] at i=0.
            for (int i=lstShow.Items.Count-2; i>=0; i--) {
                  if (lstShow.Items[i].Selected && lstShow.Items[i+1].Selected == false) {
                      ListItem theItem = lstShow.Items[i];
                      lstShow.Items.RemoveAt(i);
                      lstShow.Items.Insert(i+1,theItem);
                  }
            }

        }
    }
}
