/*
 * Plans replenishment for one item of an MRP run whose tables live in a shared DataSet. Init reads
 * the item's planning parameters from a row and stamps the requirement rows the caller supplied.
 * StartCalculate then nets those requirements in array order: first against on-hand stock, then
 * against existing supply rows, and finally by new planned supply rows sized by lot rules. The
 * steps share the pointreq and pointsup cursors, so each resumes where the previous one stopped.
 * Allocations are logged in 计划管理_供需子表, and new demand for child items is appended to 计划管理_预测需求.
 */
using System;
using System.Data;

namespace brametra.CommonUtility.BelvodexClass
{
	/// <summary>
	/// 这是采购件的计划引擎
	/// </summary>
	public class MrpPEBom
	{
		#region =================变量声明==================
		/// <summary>
		/// Counter for generated 审核单号 values. Each generated row takes "GEN" plus the last six
		/// digits, zero-padded, and then increments it. For example, 1234567 gives GEN234567 and 42
		/// gives GEN000042.
		/// </summary>
		private int _lastmps;
		private string _part;					//物料编号
		private int _llc;						//低位代码
		private double _batchqty;				//结构批量
		private double _onhand;					//现有量
		private double _safqty;					//安全库存
		private string _police;					//供需政策	0采购件 1产品件
		private string _merge;					//是否合并
		private string _mpsok;					//MPS件
		private string _rounded;				//切除尾数
		private double _minqty;					//最小订货量
		private double _mutqty;					//供应倍数
		private int _varbase;					//变动基数
		private int _duration;					//变动提前期
		private int _lead;						//固定提前期
		private string _type;					//类型
		private double _maxperiod;				//最大供应并联期间
		private double _maxqty;					//最大订货量
		private double _pofact;					//采购/库存比
		private string _bypass;					//传递
		private DataSet _container;				//数据仓库
		//以下部位主角戏份
		private DataRow[] requirerows;
		private DataRow[] supplyrows;
		#endregion

		//这个属性智能父类引用
		public int LastMps
		{
			get{return _lastmps;}
			set{_lastmps=value;}
		}
		#region =================引用更替==================
		public DataSet Container
		{
			get{return _container;}
			set{_container=value;}
		}
		public DataRow[] RequireRows
		{
			get{return requirerows;}
			set{requirerows=value;}
		}
		public DataRow[] SupplyRows
		{
			get{return supplyrows;}
			set{supplyrows=value;}
		}
		#endregion


		/// <summary>
		/// 物料规划参数初始化
		/// </summary>
		public void Init(DataRow Row)
		{
			_part=Convert.ToString(Row["物料编号"]);
			_llc=Convert.ToInt32(Row["低位代码"]);
			// A null or zero 结构批量 and a null or zero 供应倍数 fall back to 1 because both are later
			// used as divisors. A null 最大订货量 becomes 999999 so that the cap does not apply.
			_batchqty=(typeof(System.DBNull)==Row["结构批量"].GetType()||Row["结构批量"].Equals(0))?1:Convert.ToDouble(Row["结构批量"]);
			_onhand=(typeof(System.DBNull)==Row["现有量"].GetType())?0:Convert.ToDouble(Row["现有量"]);
			_safqty=(typeof(System.DBNull)==Row["安全库存"].GetType())?0:Convert.ToDouble(Row["安全库存"]);
			_police=Convert.ToString(Row["供需政策"]);
			_merge=Convert.ToString(Row["是否合并"]);
			_mpsok=Convert.ToString(Row["MPS件"]);
			_rounded=Convert.ToString(Row["切除尾数"]);
			_minqty=(typeof(System.DBNull)==Row["最小订货量"].GetType())?1:Convert.ToDouble(Row["最小订货量"]);
			_mutqty=(typeof(System.DBNull)==Row["供应倍数"].GetType()||Convert.ToDouble(Row["供应倍数"])==0)?1:Convert.ToDouble(Row["供应倍数"]);
			_varbase=(typeof(System.DBNull)==Row["变动基数"].GetType()||Row["变动基数"].Equals(0))?1:Convert.ToInt32(Row["变动基数"]);
			_duration=(typeof(System.DBNull)==Row["变动提前期"].GetType())?0:Convert.ToInt32(Row["变动提前期"]);
			_lead=(typeof(System.DBNull)==Row["固定提前期"].GetType())?0:Convert.ToInt32(Row["固定提前期"]);
			_type=Convert.ToString(Row["类型"]);
			_maxperiod=(typeof(System.DBNull)==Row["供应期间"].GetType())?0:Convert.ToDouble(Row["供应期间"]);
			_maxqty=(typeof(System.DBNull)==Row["最大订货量"].GetType())?999999:Convert.ToDouble(Row["最大订货量"]);
			_pofact=Convert.ToDouble(Row["采购库存比"]);
			_bypass=Convert.ToString(Row["传递"]);

			// Copies the MPS flag and low-level code onto every requirement row, so RequireRows
			// must be assigned before Init.
			foreach(DataRow tmpRow in requirerows)
			{
				tmpRow["MPS件"]=_mpsok;
				tmpRow["低位代码"]=_llc;
			}
		}

		public void StartCalculate()
		{
			// These steps must run in this order and only once per instance, since they advance
			// the shared cursors and nothing resets them.
			CalByOnhand();	//计算库存，计算完成之后Req结存就是真正的需求以供DoPlanSupply调用
			CalByOrder();	//在跳出返回前如果有任何剩余量保证返回到上层，则将计划产品自身无跳出，计划完成
			MrpSpread();
		}
		/// <summary>
		/// 采购件的计划引擎之计算库存
		/// </summary>
		private void CalByOnhand()
		{
			// Consumes stock requirement by requirement while leaving safety stock untouched.
			// Example: stock 100, safety 20, needs 50 then 40. The first need fits (100-50-20=30),
			// so its 结存量 becomes 0 and stock drops to 50. The second fails (50-40-20=-10), so its
			// 结存量 becomes 40-50+20=10, stock drops to 0 and the pass stops at that row.
			while(pointreq<requirerows.Length)
			{
				double needqty=Convert.ToDouble(requirerows[pointreq]["结存量"]);
				if((_onhand-needqty-_safqty)>=0)
				{
					requirerows[pointreq]["结存量"]=0;
					_onhand=_onhand-needqty;
					pointreq++;
				}
				else
				{
					requirerows[pointreq]["结存量"]=needqty-_onhand+_safqty;;
					_onhand=0;
					return;
				}
				// This is reached only after stock covered the last requirement; each existing
				// supply is then marked wholly surplus.
				if(pointreq>=requirerows.Length)	//consume all requirerows and normally chucked off
				{									//result is that supplyrows' 重规划量 = -令单余量
					foreach(DataRow tmpRow in supplyrows)
					{
						tmpRow["重规划量"]=-Convert.ToDouble(tmpRow["令单余量"]);
					}
				}
			}
		}
		/// <summary>
		/// 采购件的计划引擎之计算订单
		/// </summary>
		private void CalByOrder()
		{
			while(pointreq<requirerows.Length && pointsup<supplyrows.Length)
			{
				double reqqty=Convert.ToDouble(requirerows[pointreq]["结存量"]);
				double supqty;
				// An empty 反溯单号 with 反溯行号 0 marks an untouched supply: its full 令单余量 is available,
				// and it is tied to this requirement's date and forecast reference. Otherwise the
				// supply was partly used earlier, and its remainder is held as a negative 重规划量.
				if(supplyrows[pointsup]["反溯单号"].Equals("") && supplyrows[pointsup]["反溯行号"].Equals(0))
				{
					supqty=Convert.ToDouble(supplyrows[pointsup]["令单余量"]);
					supplyrows[pointsup]["重规划日"]=requirerows[pointreq]["供需日期"];
					supplyrows[pointsup]["反溯单号"]=requirerows[pointreq]["预测单号"];
					supplyrows[pointsup]["反溯行号"]=requirerows[pointreq]["预测行号"];
				}
				else
				{
					supqty=Math.Abs(Convert.ToDouble(supplyrows[pointsup]["重规划量"]));
				}
				RecSupReqRealtion(requirerows[pointreq],supplyrows[pointsup]);
				// Example: a supply of 100 against a need of 30 zeroes the need and sets 重规划量 to
				// -70. The next requirement then reads 70 through the else branch above.
				if(supqty>reqqty)
				{
					requirerows[pointreq]["结存量"]=0;
					supplyrows[pointsup]["重规划量"]=reqqty-supqty;
					pointreq++;
				}
				else if(supqty<reqqty)
				{
					requirerows[pointreq]["结存量"]=reqqty-supqty;
					supplyrows[pointsup]["重规划量"]=0;
					pointsup++;
				}
				else
				{
					requirerows[pointreq]["结存量"]=0;
					supplyrows[pointsup]["重规划量"]=0;
					pointsup++;
					pointreq++;
				}
			}
			while(pointsup<supplyrows.Length)
			{
				supplyrows[pointsup]["重规划量"]=-Convert.ToDouble(supplyrows[pointsup]["令单余量"]);
				pointsup++;
			}
		}
		/// <summary>
		/// 采购件的计划引擎之计算实施策略
		/// </summary>
		private void MrpSpread()
		{
			while(pointreq<requirerows.Length)
			{
				ConfigureRow(requirerows[pointreq]);
				DoPlanSupply(requirerows[pointreq]);
				pointreq++;
			}
		}
		/// <summary>
		/// 解析配置件需求和子项物料产品结构
		/// </summary>
		/// <param name="Row"></param>
		private void ConfigureRow(DataRow Row)
		{
			//先找出该令单的产品配制
			if(Row["产品配制"].ToString().Trim()=="")	//2005/09/15/16/40 匹配所有的产品结构
			{
				return;
			}
			double needqty=Convert.ToDouble(Row["结存量"]);
			double useqty;
			DateTime reqDate=Convert.ToDateTime(Row["供需日期"]);
			string filter=string.Format("父项编号='{0}' AND 产品配制 is not null",Convert.ToString(Row["物料编号"]));
			DataRow[] ChildRows=_container.Tables["产品结构_结构计算"].Select(filter);
			foreach(DataRow tmpRow in ChildRows)
			{
				// A BOM line applies when its configuration accepts the requirement's
				// configuration and the requirement date lies between 生效日期 and 失效日期, inclusive at
				// both ends.
				if(BlurCompare(Convert.ToString(Row["产品配制"]),Convert.ToString(tmpRow["产品配制"]))
					&& reqDate.CompareTo(tmpRow["生效日期"])>=0 && reqDate.CompareTo(tmpRow["失效日期"])<=0)
				{
					// Example: 使用数量 2, remaining need 30 and 结构批量 1 give 60 units of child demand.
					useqty=Convert.ToDouble(tmpRow["使用数量"])*needqty/_batchqty;
					DataRow newRow=_container.Tables["计划管理_预测需求"].NewRow();
					newRow["物料编号"]=tmpRow["子项编号"];
					newRow["供需日期"]=Row["供需日期"];
					newRow["优先级别"]=0;
					newRow["令单形态"]=9;
					newRow["预测单号"]=Row["预测单号"];
					newRow["预测行号"]=Row["预测行号"];
					newRow["审核单号"]="GEN"+Convert.ToString(_lastmps%1000000).PadLeft(6,'0');
					_lastmps++;
					newRow["审核行号"]=1;
					newRow["低位代码"]=_llc;
					newRow["审核日期"]="1900-1-1";
					newRow["MPS件"]=_mpsok;
					newRow["截止日期"]="1900-1-1";
					newRow["令单余量"]=useqty;
					newRow["毛需求量"]=0;
					newRow["净需求量"]=0;
					newRow["重规划日"]="1900-1-1";
					newRow["重规划量"]=0;
					newRow["备注"]="MRP";
					newRow["令单原量"]=useqty;
					newRow["分配数量"]=0;
					newRow["物料编号2"]="******";
					newRow["供需日期2"]="2099-12-31";
					newRow["令单形态2"]="9";
					newRow["结存量"]=useqty;
					newRow["产品配制"]=Row["产品配制"];
					_container.Tables["计划管理_预测需求"].Rows.Add(newRow);
				}
			}
		}
		/// <summary>
		/// 采购件的计划引擎之计算传递单号
		/// 调用：计划产品和计划产品下层格式有所不同，故只在采购件中实现
		/// </summary>
		/// <param name="Row"></param>
		private void DoPlanSupply(DataRow Row)
		{
			bool isLower=false;					//是否该件需要计算下层

			double packqty;
			double reqqty=Convert.ToDouble(Row["结存量"]);
			// When stock covers the need plus safety stock, the need is taken from stock. A
			// zero-quantity supply row is still written, but no children are exploded.
			if(_onhand>=(reqqty+_safqty))
			{
				_onhand=_onhand-reqqty;
				_onhand=_onhand<0?0:_onhand;
				reqqty=0;
			}
			else
			{
				isLower=true;	//此件需要计算下层
				// Otherwise the order covers the 结存量 of this row and of the following rows due
				// within _maxperiod days. It is then raised to the minimum, rounded up to a
				// multiple of 供应倍数, capped at 最大订货量, and rounded to a whole number when 切除尾数 is
				// "Y". Example: need 23, minimum 10 and multiple 5 give ceiling(23/5)*5=25.
				reqqty=PeriodQty(pointreq,Convert.ToDateTime(requirerows[pointreq]["供需日期"]));
				reqqty=reqqty<_minqty?_minqty:reqqty;
				reqqty=Convert.ToDouble(Math.Ceiling(Convert.ToDouble(reqqty/_mutqty)))*_mutqty;
				reqqty=reqqty>_maxqty?_maxqty:reqqty;		//max > min
				reqqty=_rounded.Equals("Y")?Math.Round(reqqty,0):reqqty;
				// Any excess stays in _onhand, so later rows inside the period are met by the
				// branch above. Example: needs of 10 on day 1 and 15 on day 3, a 5-day period and
				// no stock give an order of 25. Stock becomes 15, and the day-3 row is covered
				// from it.
				_onhand=_onhand+reqqty-Convert.ToDouble(Row["结存量"]);
			}
			// Lead days are the fixed lead plus 变动提前期 per 变动基数 of quantity. Convert.ToInt32 rounds
			// ties to even, so 25/10=2.5 counts as 2; a fixed lead of 3 with 变动提前期 1 then gives 5.
			packqty=Convert.ToDouble(_lead+Convert.ToInt32(reqqty/_varbase)*_duration);

			DataRow newRow=_container.Tables["计划管理_预测供应"].NewRow();
			newRow["物料编号"]=Row["物料编号"];
			newRow["供需日期"]=Row["供需日期"];
			newRow["优先级别"]=0;
			newRow["令单形态"]="4";
			newRow["预测单号"]=Row["预测单号"];
			newRow["行号"]=Row["预测行号"];
			newRow["审核单号"]="GEN"+Convert.ToString(_lastmps%1000000).PadLeft(6,'0');
			_lastmps++;
			newRow["审核行号"]=1;
			newRow["产品配制"]=Row["产品配制"];
			newRow["低位代码"]=99-_llc;
			newRow["审核日期"]=DateWork(Convert.ToDateTime(Row["供需日期"]).AddDays(-packqty));
			newRow["MPS件"]=_mpsok;
			newRow["截止日期"]="1900-1-1";
			newRow["令单余量"]=reqqty;
			newRow["毛需求量"]=0;
			newRow["净需求量"]=0;
			newRow["重规划日"]="1900-1-1";
			newRow["重规划量"]=0;
			newRow["备注"]="MRP";
			newRow["令单原量"]=reqqty;
			newRow["预约数量"]=0;
			_container.Tables["计划管理_预测供应"].Rows.Add(newRow);

			RecSupReqRealtion(Row,newRow);	//反向记录供需子表

			if(isLower)
			{
				GetChildRows(newRow);
			}
		}
		/// <summary>
		/// 采购件的计划引擎之计算产生产品件需求
		/// </summary>
		private void GetChildRows(DataRow newRow)
		{
			// Explodes a planned order into demand for BOM children whose 产品配制 is null.
			// Effectivity is tested against the order's due date, but each demand row is dated at
			// the order's 审核日期. Its quantity is the order quantity times 使用数量 divided by 结构批量.
			double parentQty=Convert.ToDouble(newRow["令单余量"]);
			string filter=string.Format("父项编号='{0}' and 产品配制 is null",Convert.ToString(newRow["物料编号"]));
			DataRow[] childRows=_container.Tables["产品结构_结构计算"].Select(filter);
			DateTime dateEffe,dateInvfe,reqDate;
			double useQty;
			foreach(DataRow tmpRow in childRows)
			{
				dateEffe=Convert.ToDateTime(tmpRow["生效日期"]);
				dateInvfe=Convert.ToDateTime(tmpRow["失效日期"]);
				reqDate=Convert.ToDateTime(newRow["供需日期"]);
				useQty=Convert.ToDouble(tmpRow["使用数量"]);
				if(reqDate.CompareTo(dateEffe)>=0 && reqDate.CompareTo(dateInvfe)<=0)
				{
					DataRow ReqRow=_container.Tables["计划管理_预测需求"].NewRow();
					ReqRow["物料编号"]=tmpRow["子项编号"];
					ReqRow["供需日期"]=newRow["审核日期"];
					ReqRow["优先级别"]=0;
					ReqRow["令单形态"]="9";
					ReqRow["预测单号"]=newRow["预测单号"];
					ReqRow["预测行号"]=newRow["行号"];
					ReqRow["产品配制"]=newRow["产品配制"];
					ReqRow["审核单号"]=newRow["审核单号"];
					ReqRow["审核行号"]=newRow["审核行号"];
					ReqRow["低位代码"]=System.DBNull.Value;
					ReqRow["审核日期"]="1900-1-1";
					ReqRow["MPS件"]=null;
					ReqRow["截止日期"]="1900-1-1";
					ReqRow["令单余量"]=parentQty*useQty/_batchqty;
					ReqRow["毛需求量"]=0;
					ReqRow["净需求量"]=0;
					ReqRow["重规划日"]="1900-1-1";
					ReqRow["重规划量"]=0;
					ReqRow["备注"]="MRP";
					ReqRow["令单原量"]=parentQty*useQty/_batchqty;
					ReqRow["分配数量"]=0;
					ReqRow["物料编号2"]="******";
					ReqRow["供需日期2"]="2099-12-31";
					ReqRow["令单形态2"]="9";
					ReqRow["结存量"]=parentQty*useQty/_batchqty;
					_container.Tables["计划管理_预测需求"].Rows.Add(ReqRow);
				}
			}
		}
		/// <summary>
		/// 采购件的计划引擎之计算最大供应并联的需求数量，在满足订货量上限前剔除下游
		/// </summary>
		private double PeriodQty(int i,DateTime date)
		{
			// Sums 结存量 from row i onward and stops at the first row dated more than _maxperiod
			// days after date. With _maxperiod 0, only rows dated on or before date are summed.
			double sum=0;
			for(;i<requirerows.Length;i++)
			{
				//日期比应提供日期还晚很多并且还需要，剔除
				if(Convert.ToDateTime(requirerows[i]["供需日期"]).CompareTo(date.AddDays(_maxperiod))>0)
				{
					break;
				}
				sum+=Convert.ToDouble(requirerows[i]["结存量"]);
			}
			return sum;
		}
		/// <summary>
		/// 采购件的计划引擎之供需关系记录
		/// </summary>
		private void RecSupReqRealtion(DataRow ReqRow,DataRow SupRow)
		{
			DataRow relRow=_container.Tables["计划管理_供需子表"].NewRow();
			relRow["审核单号"]=SupRow["审核单号"];
			relRow["审核行号"]=SupRow["审核行号"];
			relRow["预测单号"]=ReqRow["令单形态"].Equals("9")?ReqRow["审核单号"]:ReqRow["预测单号"];
			relRow["行号"]=ReqRow["令单形态"].Equals("9")?ReqRow["审核行号"]:ReqRow["预测行号"];
			relRow["物料编号"]=_part;							//是重新计划的物料，而不是父项
			relRow["完工日期"]=ReqRow["供需日期"];
			relRow["数量"]=SupRow["令单形态"].Equals("4")?ReqRow["结存量"]:SupRow["令单余量"];
			relRow["需求类型"]=ReqRow["令单形态"];
			relRow["供应类型"]=SupRow["令单形态"];
			relRow["MPS件"]=_mpsok;
			_container.Tables["计划管理_供需子表"].Rows.Add(relRow);
		}
		/// <summary>
		/// 采购件的计划引擎之日期向前回溯工作日
		/// </summary>
		/// <param name="NeedDate"></param>
		private DateTime DateWork(DateTime NeedDate)
		{
			// Dates are compared by calendar day, ignoring the time of day.
			if(NeedDate.Date.CompareTo(DateTime.Today)<=0)
			{
				return NeedDate;
			}
			else
			{
				string Filter="公历日期 = #"+NeedDate.ToShortDateString()+"#";
				DataRow[] listRow=_container.Tables["基础信息_工厂日历"].Select(Filter);
				if(listRow.Length!=0)
				{
					return NeedDate;
				}
				else
				{
					NeedDate=NeedDate.AddDays(-1);
					return DateWork(NeedDate);
				}
			}
		}
		/// <summary>
		/// 配置件的计划引擎匹配:以strSource为开的产品配制去匹配strContainer可接受的产品配制
		/// </summary>
		/// <param name="strSource"></param>
		/// <param name="strContainer"></param>
		/// <returns></returns>
		private bool BlurCompare(string strSource,string strContainer)
		{
			if(strContainer.Trim()=="")
			{
				return true;
			}
			if(strSource.Trim()=="")
			{
				return false;
			}
			string[] range1=strSource.Split(',');
			string[] range2=strContainer.Split(',');
			System.Collections.ArrayList range=new System.Collections.ArrayList();
			foreach(string tmpString in range2)
			{
				range.Add(tmpString.Trim());
			}
			foreach(string tmpString in range1)
			{
				if(!range.Contains(tmpString.Trim()))
				{
					return false;
				}
			}
			return true;
		}
		#region =================我不是计划=计划是我！！！========
		public MrpPEBom()
		{
		}
		#endregion

		#region =================固定数量变量声明========================
		/// <summary>
		/// Cursors into RequireRows and SupplyRows, shared by CalByOnhand, CalByOrder and
		/// MrpSpread.
		/// </summary>
		private int pointreq=0;
		private int pointsup=0;
		#endregion
	}
}
