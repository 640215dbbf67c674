using System;

// DBUtil.WriteLog 的菜单编号（写入 基础信息_用户日志.菜单编号）。
// 数值与同一模块其它页面写日志时所用的菜单编号一致：
//   销售订单_产品分析 268，销售订单_人员分析 270，销售订单_地区产品 301，
//   销售订单_商品代码 308，销售订单_部门产品 309；产品预配置 2600（预配置物料维护的菜单编号，
//   db/40_ProductData_BillOfMaterials.sql；70 是不完整结构检查）。
namespace brametra
{
	/// <summary>
	/// 日志窗口名称（ProductData/BillOfMaterials/prefabricate_b）
	/// </summary>
	public enum LogWindowName
	{
		产品预配置 = 2600
	}

	/// <summary>
	/// 系统数据字典（SalesOrder/Object/areaproduct_below）
	/// </summary>
	public class SYSDataDictionary
	{
		public enum SYS_EVENTS
		{
			SYS_INSERT = 268,
			SYS_MODIFY = 301
		}
	}

	/// <summary>
	/// 日志表名（DepartmentOrder/Object/branch_below，SalesOrder/Object/branch_left）
	/// </summary>
	public class BrametraDBLog
	{
		public class LogTableName
		{
			public const int DepartmentProducTableName = 309;
			public const int SalesPlanTableName = 268;
		}
	}

	/// <summary>
	/// 表名（SalesOrder/Invoice/invoice_main，SalesOrder/Object/class_below、class_left）
	/// </summary>
	public class TableName
	{
		public const int 销售订单_商品代码 = 308;
	}
}

namespace brametra.enumerations
{
	/// <summary>
	/// 模块（SalesOrder/Object/personnel_below）
	/// </summary>
	public class Modules
	{
		public const int SalesOrder_Attemper = 270;
		public const int SalesOrder_Analysis = 268;
	}
}
