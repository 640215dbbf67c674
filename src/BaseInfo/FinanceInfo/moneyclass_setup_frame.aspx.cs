/*
 * Lets the user choose which fields the currency grid shows, their order and the sort field. The
 * first request fills lstAll from Session["AllFields"] and lstShow from Session["ShowFields"]. The
 * add and remove buttons edit lstShow and rebuild ddlOrder, and the up and down buttons only
 * reorder it. Save writes ShowFields and OrderField back to the session and sets Event =
 * "ShowAll". The main page then rebuilds its columns in Init and requeries in Page_Load.
 */
namespace brametra.BaseInfo.FinanceInfo
{
   using System;
   using System.Web;
   using System.Web.UI.WebControls;
   using System.Web.UI.HtmlControls;
   using Microsoft.Web.UI.WebControls;

   /// <summary>
   /// 货币种类的设置框架
   /// </summary>
   public class bank_setup_frame : System.Web.UI.Page
   {
      protected System.Web.UI.WebControls.Label Label1;
      protected System.Web.UI.WebControls.Label Label2;
      protected System.Web.UI.WebControls.ListBox lstAll;
      protected System.Web.UI.WebControls.Button btnAdd;
      protected System.Web.UI.WebControls.Button btnAddAll;
      protected System.Web.UI.WebControls.Button btnRemoveAll;
      protected System.Web.UI.WebControls.Button btnRemove;
      protected System.Web.UI.WebControls.ListBox lstShow;
      protected System.Web.UI.WebControls.Label Label3;
      protected System.Web.UI.WebControls.DropDownList ddlOrder;
      protected System.Web.UI.WebControls.Button btnUp;
      protected System.Web.UI.WebControls.Button btnDown;
      protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

      /// <summary>
      /// 根据lstShow中的内容更新ddlOrder
      /// </summary>
      private void FillOrderField()
      {
         // 清空原先的字段
         this.ddlOrder.Items.Clear();

         // 添加新的排序字段
         ListItem li = new ListItem("不排序", "null");
         // The first entry has the value "null", which Save reads as "no sort" and answers by
         // removing OrderField.
         ddlOrder.Items.Add(li);

         // Each shown field is listed unless NoOrderFields contains it as "{*name*}". With
         // NoOrderFields "{*最大误差*}", 最大误差 is left out; with "" every shown field is listed. Items
         // are added by text, so Value equals the field name that Save stores.
         foreach (ListItem i in this.lstShow.Items)
         {
            // 从不排序的列中去掉无排序的字段
            if (Session["NoOrderFields"].ToString().IndexOf("{*" + i.Text + "*}") == -1)
            {
               ddlOrder.Items.Add(i.Text);
            }               
         }
      }

      private void Page_Load(object sender, System.EventArgs e)
      {
         // 检查是否登录,如果没有登录,则退出
         if ((Session["uid"] == null) || (Session["uid"].ToString() == ""))
         {
            Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
            Response.End();
         }
         
         // Lists are filled only on the first request, because ListBox and DropDownList items are
         // kept in view state across postbacks.
         if (!Page.IsPostBack)
         {
            // When the main page has not set up its session keys, all lists stay empty. When
            // AllFields is set, ShowFields is assumed to be set as well.
            if (Session["AllFields"] == null)
            {
               return;
            }

            // 将所有的字段列表用选择字段列表来显示
            string[] sAllFields = (string[]) Session["AllFields"];
            for (int i=0; i<=sAllFields.GetUpperBound(0); i++)
            {
               lstAll.Items.Add(sAllFields[i]);
            }
            
            // 将所有的字段列表用显示字段列表来显示
            sAllFields = (string[]) Session["ShowFields"];
            for (int i=0; i<=sAllFields.GetUpperBound(0); i++)
            {
               lstShow.Items.Add(sAllFields[i]);
            }

            // 根据字段来填充排序字段列表
            FillOrderField();
         }         
      }

      #region Web Form Designer generated code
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
         this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
         this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
         this.btnRemoveAll.Click += new System.EventHandler(this.btnRemoveAll_Click);
         this.btnAddAll.Click += new System.EventHandler(this.btnAddAll_Click);
         this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
         this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
         this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
         this.Load += new System.EventHandler(this.Page_Load);
      }
      #endregion
      
      /// <summary>
      /// 添加一个字段
      /// </summary>
      private void btnAdd_Click(object sender, System.EventArgs e)
      {    
         // 如果没有被选择的字段,则返回
         if (lstAll.SelectedIndex == -1)
         {
            // Every selected item in lstAll is copied, not only the first one that SelectedIndex
            // reports.
            return;
         }
         
         // 将选择的项目中尚未在已选项目中的添加进去
         foreach (ListItem li in lstAll.Items)
         {
            // 如果该字段被选择,且在已经被选择的项目中找不到,则添加
            if (li.Selected == true && lstShow.Items.FindByText(li.Text) == null)
            {
               // The match is by text, so a field already in lstShow is never added twice and
               // keeps its current position.
               lstShow.Items.Add(li.Text);
            }
         }

         FillOrderField();
      }
      
      /// <summary>
      /// 添加所有字段
      /// </summary>
      private void btnAddAll_Click(object sender, System.EventArgs e)
      {
         // 将所有项目中尚未在已选项目中的添加进去
         foreach (ListItem li in lstAll.Items)
         {
            // 如果已经被选择的项目中不存在,则添加
            if (lstShow.Items.FindByText(li.Text) == null)
            {
               lstShow.Items.Add(li.Text);
            }
         }

         FillOrderField();
      }

      /// <summary>
      /// 删除所有字段 
      /// </summary>
      private void btnRemoveAll_Click(object sender, System.EventArgs e)
      {
         lstShow.Items.Clear();
         FillOrderField();
      }
      
      /// 删除一个字段
      private void btnRemove_Click(object sender, System.EventArgs e)
      {
         if (lstShow.SelectedIndex == -1)
         {
            return;
         }

         // Walking backwards means RemoveAt never shifts items that have not yet been checked.
         // Removing items 1 and 2 of A, B, C drops C first and then B.
         for (int i=lstShow.Items.Count-1; i>=0; i--)
         {
            if (lstShow.Items[i].Selected == true)
            {
               lstShow.Items.RemoveAt(i);
            }
         }

         FillOrderField();
      }
       
      /// <summary>
      /// Buttons are told apart by sender.ToString(), "ToolbarButton - " followed by the button ID.
      /// </summary>
      private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
      {    
         // 当退出键被按下的时候,关闭窗体
         if (sender.ToString() == "ToolbarButton - btnExit")
         {
            JSUtil.CloseWindow(this);
            return;
         }

         // 当保存按钮被按下的时候,保存设置并关闭窗体
         if (sender.ToString() == "ToolbarButton - btnSave")
         {
            // 当用户删除主键时会出问题
            if (UIUtil.GetIndex(lstShow.Items, Session["KeyField"].ToString()) == -1)
            {
               // The main grid finds its key column by this name when rows are selected, so saving
               // without it is refused. The alert wraps the field name between two message texts,
               // and nothing is stored.
               JSUtil.Alert(this, new ZenberiaDataBase().Info(1516) + "“" + Session["KeyField"].ToString() + "”" + new ZenberiaDataBase().Info(1517));
               return;
            }

            // 将 lstShow 中的内容保存在 ShowFields 中             
            string[] imShowFields = new string[lstShow.Items.Count];
            for (int i=0; i<lstShow.Items.Count; i++)
            {
               imShowFields[i] = lstShow.Items[i].Text;
            }
            // Session.Add replaces the old list. The main page's Init reads the new list on its
            // next request.
            Session.Add("ShowFields", imShowFields);

            // 根据选择排序项目进行排序
            if (ddlOrder.SelectedItem.Value != "null")
            {
               Session.Add("OrderField", ddlOrder.SelectedItem.Value);
            }
            else
            {
               Session.Remove("OrderField");
            }

            // The main page runs ShowAll when it sees this event. The returnValue "SubmitForm" is
            // left for the page that opened the dialog.
            Session.Add("Event", "ShowAll");
            JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");           
            JSUtil.CloseWindow(this);
         }
      }
            
      /// <summary>
      /// 向上移动
      /// </summary>
      private void btnUp_Click(object sender, System.EventArgs e)
      {
         if (lstShow.SelectedIndex == -1)
         {
            return;
         }

         // A selected item moves up only when the item above it is not selected, so a selected
         // block moves as one and an item already at the top stays. For A, B, C with B and C
         // selected, the order becomes B, A, C and then B, C, A. ddlOrder is not rebuilt, because
         // the set of fields is unchanged.
         for (int i=1; i<lstShow.Items.Count; i++)
         {
            // 如果当前选项被选择,且前一项没有被选择(这样避免了移动多选的情形)
            if (lstShow.Items[i].Selected == true && lstShow.Items[i-1].Selected == false)
            {
               ListItem lit = lstShow.Items[i];
               lstShow.Items.RemoveAt(i);
               lstShow.Items.Insert(i-1, lit);
            }
         }
      }

      /// <summary>
      /// 向下移动
      /// </summary>
      private void btnDown_Click(object sender, System.EventArgs e)
      {
         if (lstShow.SelectedIndex == -1)
         {
            return;
         }

         // The loop runs from the second-to-last item down, and a selected item moves down only
         // when the item below it is not selected. For A, B, C with A and B selected, the order
         // becomes A, C, B and then C, A, B.
         for (int i=lstShow.Items.Count-2; i>=0; i--)
         {
            // 如果当前选项被选择,且下一项没有被选择(这样避免了移动多选的情形)
            if (lstShow.Items[i].Selected == true && lstShow.Items[i+1].Selected == false)
            {
               ListItem lit = lstShow.Items[i];
               lstShow.Items.RemoveAt(i);
               lstShow.Items.Insert(i+1, lit);
            }
         }  
      }      
   }
}
