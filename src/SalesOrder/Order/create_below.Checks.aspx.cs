/*
 * Database lookups and input checks for the order-line page, plus ShowAll, which loads and
 * displays the lines of one sales order. Most helpers share the page's sqlConnection1: each closes
 * and reopens it, runs one parameterized query, reads only the first row and closes it again.
 * ShowAll reads the order number from ViewState["strSelectBelow"] and calls GetNameByDepotID and
 * GetPriceByBomID once per row. It stores the finished table in ViewState["dtOrder"], which the
 * duplicate checks later read. InsProductByBomID also writes the strProduct field as a side
 * effect, which Page_Load then reads.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;

namespace brametra.SalesOrder.Order
{
    /// <summary>
    /// Function /创建销售订单/订单录入
    /// </summary>
    public partial class create_below : System.Web.UI.Page
    {
        protected brametra.CustomControl.DataGridPro DataGridPro1;

        //************************************inspect  data****************************************//        
        //名称及规格  取得物料编号对应的 [物料编号] ,flag为取值类型
        private string GetBomNameByBomID(string strBomID, string strFlag)
        {
            string strValue = null;
            System.Data.SqlClient.SqlCommand sqlCommand1 = new SqlCommand();
            sqlCommand1.Connection = this.sqlConnection1;
            // Closing first is harmless on a closed connection and keeps Open from failing if an
            // earlier call left the shared connection open.
            this.sqlConnection1.Close();
            this.sqlConnection1.Open();

            if (strFlag == "BomSpec")
                sqlCommand1.CommandText = "select   物料规格   from   物料档案_基本档案   where  物料编号=@BomID";
            else if (strFlag == "BomName")
                sqlCommand1.CommandText = "select   物料名称   from   物料档案_基本档案   where  物料编号=@BomID";
            else if (strFlag == "Unit")
                sqlCommand1.CommandText = "select  销售单位  from  物料档案_数量档案   where  物料编号=@BomID";
            else if (strFlag == "Price")
                sqlCommand1.CommandText = "select  参考售价  from  物料档案_成本档案  where  物料编号=@BomID";
            else if (strFlag == "MinPrice")
                sqlCommand1.CommandText = "select  最低售价  from  物料档案_成本档案  where  物料编号=@BomID";
            // A null ID is sent as an empty string, so the lookup simply finds no match instead of
            // failing on a null parameter value.
            sqlCommand1.Parameters.AddWithValue("@BomID", (object)strBomID ?? string.Empty);

            SqlDataReader myDataReader1 = sqlCommand1.ExecuteReader();
            if (myDataReader1.Read())
                strValue = myDataReader1[0].ToString().Trim();
            myDataReader1.Close();
            this.sqlConnection1.Close();
            return strValue;
        }

        //取得物料编号对应的售价,最低价[flag= SalePrice,MinPrice ]
        private string GetPriceByBomID(string strBomID, string strFlag)
        {
            string strValue = null;
            System.Data.SqlClient.SqlCommand sqlCommand1 = new SqlCommand();
            sqlCommand1.Connection = this.sqlConnection1;
            this.sqlConnection1.Close();
            this.sqlConnection1.Open();

            if (strFlag == "SalePrice")
                sqlCommand1.CommandText = "select  参考售价  from  物料档案_成本档案  where  物料编号=@BomID";
            else if (strFlag == "MinPrice")
                sqlCommand1.CommandText = "select  最低售价  from  物料档案_成本档案  where  物料编号=@BomID";
            sqlCommand1.Parameters.AddWithValue("@BomID", (object)strBomID ?? string.Empty);

            SqlDataReader myDataReader1 = sqlCommand1.ExecuteReader();
            if (myDataReader1.Read())
                strValue = myDataReader1[0].ToString().Trim();
            myDataReader1.Close();
            this.sqlConnection1.Close();
            return strValue;
        }

        //取得仓库编号对应的名称
        private string GetNameByDepotID(string strDepotID)
        {
            string strValue = null;
            System.Data.SqlClient.SqlCommand sqlCommand1 = new SqlCommand();
            sqlCommand1.Connection = this.sqlConnection1;
            this.sqlConnection1.Close();
            this.sqlConnection1.Open();

            sqlCommand1.CommandText = "select  仓库名称  from  仓储库存_仓库编号  where  仓库编号=@DepotID";
            sqlCommand1.Parameters.AddWithValue("@DepotID", (object)strDepotID ?? string.Empty);

            SqlDataReader myDataReader1 = sqlCommand1.ExecuteReader();
            if (myDataReader1.Read())
                strValue = myDataReader1[0].ToString().Trim();
            myDataReader1.Close();
            this.sqlConnection1.Close();
            return strValue;
        }

        //根据销售订单号得到 客户编号
        private string GetClientIDBySaleOrderID(string strSaleOrderID)
        {
            string strValue = null;
            System.Data.SqlClient.SqlCommand sqlCommand1 = new SqlCommand();
            sqlCommand1.Connection = this.sqlConnection1;
            this.sqlConnection1.Close();
            this.sqlConnection1.Open();

            sqlCommand1.CommandText = "select  客户编号  from   销售订单_订单主表   where   销售订单号=@SaleOrderID";
            sqlCommand1.Parameters.AddWithValue("@SaleOrderID", (object)strSaleOrderID ?? string.Empty);

            SqlDataReader myDataReader1 = sqlCommand1.ExecuteReader();
            if (myDataReader1.Read())
                strValue = myDataReader1[0].ToString().Trim();
            myDataReader1.Close();
            this.sqlConnection1.Close();
            return strValue;
        }

        //检查物料编号是否存在
        private bool InspectBomID(string strBomID)
        {
            bool bValue = false;
            System.Data.SqlClient.SqlCommand sqlCommand1 = new SqlCommand();
            sqlCommand1.Connection = this.sqlConnection1;
            this.sqlConnection1.Close();
            this.sqlConnection1.Open();

            sqlCommand1.CommandText = "select   物料编号   from   物料档案_基本档案   where   物料编号=@BomID";
            sqlCommand1.Parameters.AddWithValue("@BomID", (object)strBomID ?? string.Empty);

            SqlDataReader myDataReader1 = sqlCommand1.ExecuteReader();
            if (myDataReader1.Read())
            {
                bValue = true;
            }
            myDataReader1.Close();
            this.sqlConnection1.Close();

            return bValue;
        }

        //查看该物料编号是否为特殊 是否配置
        private bool InsProductByBomID(string strBomID)
        {
            if (strBomID == null)
                return false;
            bool bValue = false;

            System.Data.SqlClient.SqlCommand sqlCommand1 = new SqlCommand();
            sqlCommand1.Connection = this.sqlConnection1;
            this.sqlConnection1.Close();
            this.sqlConnection1.Open();

            sqlCommand1.CommandText = " select   矩阵父项 , 产品系列   from   物料档案_设计档案   where   物料编号=@BomID";
            sqlCommand1.Parameters.AddWithValue("@BomID", strBomID);

            SqlDataReader myDataReader1 = sqlCommand1.ExecuteReader();
            // The empty-string test catches a NULL flag, since DBNull.ToString() is empty, so
            // GetBoolean is only called on a value that is present. GetBoolean still needs the
            // column to be a bit column.
            if (myDataReader1.Read())
                if (myDataReader1[0].ToString() != "")
                {
                    bValue = myDataReader1.GetBoolean(0);
                    if (bValue)
                        strProduct = myDataReader1[1].ToString().Trim();
                }
            myDataReader1.Close();
            this.sqlConnection1.Close();
            return bValue;
        }

        //检查  仓库是否存在
        private bool InspectDepot(string strDepotID)
        {
            bool bValue = false;
            System.Data.SqlClient.SqlCommand sqlCommand1 = new SqlCommand();
            sqlCommand1.Connection = this.sqlConnection1;
            this.sqlConnection1.Close();
            this.sqlConnection1.Open();

            sqlCommand1.CommandText = "select  仓库编号  from  仓储库存_仓库编号  where  仓库编号=@DepotID";
            sqlCommand1.Parameters.AddWithValue("@DepotID", (object)strDepotID ?? string.Empty);

            SqlDataReader myDataReader1 = sqlCommand1.ExecuteReader();
            if (myDataReader1.Read())
            {
                if (myDataReader1[0].ToString().Trim() != "")
                    bValue = true;
            }
            myDataReader1.Close();
            this.sqlConnection1.Close();
            return bValue;
        }

        //检查  原因码是否存在
        private bool InspectReasonCode(string strReasonCode)
        {
            bool bValue = false;
            System.Data.SqlClient.SqlCommand sqlCommand1 = new SqlCommand();
            sqlCommand1.Connection = this.sqlConnection1;
            this.sqlConnection1.Close();
            this.sqlConnection1.Open();

            sqlCommand1.CommandText = "select    原因码   from   基础信息_原因码表   where  原因码=@ReasonCode";
            sqlCommand1.Parameters.AddWithValue("@ReasonCode", (object)strReasonCode ?? string.Empty);

            SqlDataReader myDataReader1 = sqlCommand1.ExecuteReader();
            if (myDataReader1.Read())
            {
                bValue = true;
            }
            myDataReader1.Close();
            this.sqlConnection1.Close();

            return bValue;
        }

        //检查该物料编号是否为库存型号
        private bool InsStockByBomID(string strBomID, string strFlag)
        {
            bool bValue = false;
            System.Data.SqlClient.SqlCommand sqlCommand1 = new SqlCommand();
            sqlCommand1.Connection = this.sqlConnection1;
            this.sqlConnection1.Close();
            this.sqlConnection1.Open();
            if (strFlag == "S")
            {
                sqlCommand1.CommandText = "select   物料编号   from   物料档案_基本档案   where   物料编号=@BomID  and  库存='S'";
            }
            else if (strFlag == "N")
            {
                sqlCommand1.CommandText = "select   物料编号   from   物料档案_基本档案   where   物料编号=@BomID  and  库存='N'";
            }
            sqlCommand1.Parameters.AddWithValue("@BomID", (object)strBomID ?? string.Empty);

            SqlDataReader myDataReader1 = sqlCommand1.ExecuteReader();
            if (myDataReader1.Read())
            {
                bValue = true;
            }
            myDataReader1.Close();
            this.sqlConnection1.Close();
            return bValue;
        }

        //检查重复物料编号
        private bool InspectRepeatBomID(string strBomID)
        {
            DataTable dtRepeat = (DataTable)ViewState["dtOrder"];
            for (int i = 0; i < dtRepeat.Rows.Count; i++)
            {
                if (strBomID.CompareTo(dtRepeat.Rows[i][2].ToString().Trim()) == 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Like InspectRepeatBomID, but skips the row at ViewState["iSelection"], the row being
        /// edited. This lets an edited line keep its own material ID without being reported as a
        /// duplicate of itself. iSelection must hold an integer string.
        /// </summary>
        private bool InspectRepeatBomIDByEdit(string strBomID)
        {
            DataTable dtRepeat = (DataTable)ViewState["dtOrder"];
            for (int i = 0; i < dtRepeat.Rows.Count; i++)
            {
                int j = System.Int32.Parse(ViewState["iSelection"].ToString());
                if (i != j)
                {
                    if (strBomID.CompareTo(dtRepeat.Rows[i][2].ToString().Trim()) == 0)
                        return true;
                }
            }
            return false;
        }

        //检查该 客户物料编号 ---->物料编号  是否存在
        private bool InspectClientBomID(string strClientBomID, string strBomID, string strClientID)
        {
            bool bValue = false;
            System.Data.SqlClient.SqlCommand sqlCommand1 = new SqlCommand();
            sqlCommand1.Connection = this.sqlConnection1;
            this.sqlConnection1.Close();
            this.sqlConnection1.Open();

            sqlCommand1.CommandText = "select   客户物料编号   from   基础信息_客户物料   where  客户物料编号 =@ClientBomID and  物料编号=@BomID  and  客户编号=@ClientID";
            sqlCommand1.Parameters.AddWithValue("@ClientBomID", (object)strClientBomID ?? string.Empty);
            sqlCommand1.Parameters.AddWithValue("@BomID", (object)strBomID ?? string.Empty);
            sqlCommand1.Parameters.AddWithValue("@ClientID", (object)strClientID ?? string.Empty);

            SqlDataReader myDataReader1 = sqlCommand1.ExecuteReader();
            if (myDataReader1.Read())
            {
                bValue = true;
            }
            myDataReader1.Close();
            this.sqlConnection1.Close();
            return bValue;
        }

        //检查税率
        private bool InspectCess(string strCess)
        {
            bool bValue = false;
            float fl = float.Parse(strCess);

            System.Data.SqlClient.SqlCommand sqlCommand1 = new SqlCommand();
            sqlCommand1.Connection = this.sqlConnection1;
            this.sqlConnection1.Close();
            this.sqlConnection1.Open();

            sqlCommand1.CommandText = string.Format("select    税率编号   from   基础信息_税率编号   where   税率={0}", fl);

            SqlDataReader myDataReader1 = sqlCommand1.ExecuteReader();
            if (myDataReader1.Read())
            {
                bValue = true;
            }
            myDataReader1.Close();
            this.sqlConnection1.Close();

            return bValue;
        }

        //产品数量 检查合法性
        private bool InspectData(string strTemp)
        {
            int iCount = 0;
            for (int i = 0; i < strTemp.Length; i++)
            {
                // 48 to 57 are the character codes of '0' to '9', and 46 is '.'.
                if ((strTemp[i] < 48 || strTemp[i] > 57))
                {
                    if (strTemp[i] != 46 || i == 0 || i >= strTemp.Length - 1)//数字中小数点的个数应该于且只能为1
                        return false;
                }
                if (strTemp[i] == 46)
                    iCount = iCount + 1;
            }
            if (iCount > 1)
                return false;
            return true;
        }
        //************************************End inspect  data****************************************//        

        //取出并显示订单信息
        private void ShowAll()
        {
            if (this.ViewState["strSelectBelow"] != null)
            {
                //查询下级销售订单信息
                System.Data.DataSet myDataSet = new DataSet();
                System.Data.DataTable myTable;

                System.Data.SqlClient.SqlDataAdapter myDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
                System.Data.SqlClient.SqlCommand sqlCommand1 = new SqlCommand();
                myDataAdapter.SelectCommand = sqlCommand1;
                sqlCommand1.Connection = this.sqlConnection1;
                this.sqlConnection1.Open();

                // The aliases ("as 单位", "as 不含税单价" and so on) give the result columns the same
                // names as the grid headers set up in create_below_Init, because the grid binds by
                // column name. Keep those names in step with the headers.
                string[] strFieldName = new string[22];
                strFieldName[0] = "行号";
                strFieldName[1] = "销售订单_订单子表.库存";
                strFieldName[2] = "销售订单_订单子表.物料编号";
                strFieldName[3] = "客户物料编号";
                strFieldName[4] = "物料名称";
                strFieldName[5] = "物料规格";
                strFieldName[6] = "预出仓库";
                strFieldName[7] = "销售订单_订单子表.销售单位  as  单位";
                strFieldName[8] = "折扣率";
                strFieldName[9] = "销售订单_订单子表.单价  as 不含税单价";
                strFieldName[10] = "数量";
                strFieldName[11] = "销售订单_订单子表.金额   as  不含税金额";
                strFieldName[12] = "税率";
                strFieldName[13] = "产品配制";
                strFieldName[14] = "原因码";
                strFieldName[15] = "含税单价";
                strFieldName[16] = "税额";
                strFieldName[17] = "价税合计";
                // DATENAME returns the year, the month name and the day as text, so both dates
                // arrive already formatted as strings.
                strFieldName[18] = "DATENAME(yyyy, 预出货日) + '-' + DATENAME(mm,预出货日) + '-' + DATENAME(day, 预出货日)  AS  预出货日";
                strFieldName[19] = "DATENAME(yyyy, 预完工日) + '-' + DATENAME(mm, 预完工日) + '-' + DATENAME(day, 预完工日)  AS  预完工日";
                strFieldName[20] = "状态";
                strFieldName[21] = "备注";
                sqlCommand1.CommandText = "select " + strFieldName[0];
                for (int i = 1; i <= strFieldName.GetUpperBound(0); i++)
                    sqlCommand1.CommandText += "," + strFieldName[i];

                // The inner join drops any order line whose material has no record in 物料档案_基本档案.
                sqlCommand1.CommandText += " FROM  销售订单_订单子表 INNER JOIN  物料档案_基本档案 ON 销售订单_订单子表.物料编号 = 物料档案_基本档案.物料编号  where  销售订单号=@SaleOrderID";
                sqlCommand1.Parameters.AddWithValue("@SaleOrderID", this.ViewState["strSelectBelow"].ToString());
                myDataAdapter.Fill(myDataSet);
                myTable = myDataSet.Tables[0];
                sqlConnection1.Close();

                //增加定价一列              
                System.Data.DataColumn dcPrice = new DataColumn("定价", typeof(float));
                myTable.Columns.Add(dcPrice);
                for (int i = 0; i < myTable.Rows.Count; i++)
                {
                    // Stock codes are turned into display labels: "S" becomes "S.库存" and "N"
                    // becomes "N.非库存". Any other value is left as it is.
                    if (myTable.Rows[i]["库存"].ToString() == "S")
                        myTable.Rows[i]["库存"] = "S.库存";
                    else if (myTable.Rows[i]["库存"].ToString() == "N")
                        myTable.Rows[i]["库存"] = "N.非库存";
                    if (myTable.Rows[i]["预出仓库"].ToString() != "")
                    {
                        // A depot ID such as "01" becomes "01." followed by its name. If the depot
                        // is unknown, the label is just "01.".
                        string strTemp1 = myTable.Rows[i]["预出仓库"].ToString().Trim() + "." + GetNameByDepotID(myTable.Rows[i]["预出仓库"].ToString().Trim());
                        myTable.Rows[i]["预出仓库"] = strTemp1;
                    }
                    if (myTable.Rows[i]["状态"].ToString().Trim() == "NA")
                        myTable.Rows[i]["状态"] = "NA.未审核";
                    // Each row costs one more query here, plus one more for a non-empty depot, so
                    // the number of lookups grows with the number of order lines.
                    string strSalePrice = GetPriceByBomID(myTable.Rows[i][2].ToString().Trim(), "SalePrice");
                    // An unknown or empty price becomes DBNull, so the float column does not try
                    // to convert an empty string.
                    myTable.Rows[i]["定价"] = strSalePrice == null || strSalePrice == "" ? (object)DBNull.Value : strSalePrice;
                }
                DataGridPro1.DataSource = myTable;
                DataGridPro1.DataBind();
                // The saved table is what the duplicate checks and the delete handler in Page_Load
                // read on later requests.
                ViewState.Add("dtOrder", myTable);
            }
        }
    }
}
