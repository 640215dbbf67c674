/*
 * Plans one material. It first nets its demand rows against on-hand stock, then against the supply
 * rows it already has. For demand still open, it creates planned supply and child demand rows in
 * the shared DataSet. The caller sets Container, RequireRows, SupplyRows and LastMps, then calls
 * Init with the item row, then StartCalculate. StartCalculate runs CalByOnhand, CalByOrder and
 * CalByPlan in that order. The three share pointrequire and pointsupply, so each phase picks up
 * where the one before it stopped. Each demand-to-supply pairing is logged as a row in
 * "计划管理_供需子表".
 */
namespace brametra.CommonUtility.BelvodexClass
{
	///<summary>
	///物料按件结构计算
	///<Date>2008-7-14</Date>
	///</summary>
	public class MrpBom
	{
		/// <summary>
		/// Counter behind the "GEN" numbers. ConfigureRow and SupplyRow each add one per generated
		/// row, and callers can read the new value back through LastMps.
		/// </summary>
		private int _lastmps;
		private string _part;		//参数:物料编号
		private int _llc;			//参数:低位代码	
		private decimal _batchqty;	//参数:结构批量
		private decimal _onhand;	//参数:现有量
		private decimal _safqty;	//参数:安全库存
		private string _police;		//参数:供需方针
		private string _merge;		//参数:是否合并	
		private string _mpsok;		//参数:MPS件
		private string _rounded;	//参数:切除尾数
		private decimal _minqty;	//参数:最小订货量
		private decimal _mutqty;	//参数:供应倍数
		private int _varbase;		//参数:变动基数
		private int _duration;		//参数:变动提前期
		private int _lead;			//参数:固定提前期
		private string _type;		//参数:物料属性
		/// <summary>
		/// Length in days of the window used to group demand rows into one planned order (see
		/// PeriodQty).
		/// </summary>
		private double _maxperiod;	//参数:最大供应期间	
		private decimal _maxqty;	//参数:最大订货量	
		private decimal _pofact;	//参数:采购库存比
		private string _bypass;		//参数:传递	
		private System.Data.DataSet _container;
		private System.Data.DataRow[] requirerows;		//需求DataRows
		private System.Data.DataRow[] supplyrows;		//供应DataRows
		/// <summary>
		/// These pointers start at zero and are never reset, so each instance suits one
		/// StartCalculate run. pointnext marks the first demand row after the current grouping
		/// window.
		/// </summary>
		private int pointrequire, pointsupply, pointnext;		//需求对象指针；供应对象指针；下一期间需求指针
		private System.DateTime _date;

		public int LastMps
		{
			get { return _lastmps; }
			set { _lastmps = value; }
		}

		public System.Data.DataSet Container
		{
			get { return _container; }
			set { _container = value; }
		}
		
		public System.Data.DataRow[] RequireRows
		{
			get{ return requirerows; }
			set{ requirerows = value; }
		}

		public System.Data.DataRow[] SupplyRows
		{
			get{ return supplyrows; }
			set{ supplyrows = value; }
		}

		/// <summary>
		/// RequireRows must already be assigned, since the loop at the end walks it. Item master
		/// values are read by column name, so missing columns or DBNull values make the conversions
		/// throw.
		/// </summary>
		public void Init(System.Data.DataRow Row)
		{
			_part = System.Convert.ToString(Row["物料编号"]);
			_llc = System.Convert.ToInt32(Row["低位代码"]);
			_batchqty = System.Convert.ToDecimal(Row["结构批量"]);
			_onhand = System.Convert.ToDecimal(Row["现有量"]);
			_safqty = System.Convert.ToDecimal(Row["安全库存"]);
			_police = System.Convert.ToString(Row["供需政策"]);
			_merge = System.Convert.ToString(Row["是否合并"]);
			_mpsok = System.Convert.ToString(Row["MPS件"]);
			_rounded = System.Convert.ToString(Row["切除尾数"]);
			_minqty = System.Convert.ToDecimal(Row["最小订货量"]);
			// A zero multiple becomes 1 so the division in SupplyRow cannot fail. With 1, the
			// ceiling step still rounds quantities up to whole units, for example 7.3 becomes 8.
			_mutqty = System.Convert.ToDecimal(Row["供应倍数"]) == 0 ? 1 : System.Convert.ToDecimal(Row["供应倍数"]);
			_varbase = System.Convert.ToInt32(Row["变动基数"]);
			_duration = System.Convert.ToInt32(Row["变动提前期"]);
			_lead = System.Convert.ToInt32(Row["固定提前期"]);
			_type = System.Convert.ToString(Row["类型"]);
			_maxperiod = System.Convert.ToDouble(Row["供应期间"]);
			_maxqty = System.Convert.ToDecimal(Row["最大订货量"]);
			_pofact = System.Convert.ToDecimal(Row["采购库存比"]);
			_bypass = System.Convert.ToString(Row["传递"]);

			// Stamps this item's MPS flag and low-level code onto every demand row before any
			// netting.
			foreach(System.Data.DataRow r in requirerows)
			{
				r["MPS件"] = _mpsok;
				r["低位代码"] = (int)_llc;
			}		
		}

		/// <summary>
		/// 开始计算
		/// </summary>
		public void StartCalculate()
		{
			//根据现存量计算需求
			CalByOnhand();

			//根据同类移动具体订单(同品号内)
			CalByOrder();

			//根据需求计划铺设
			CalByPlan();
		}

		#region 根据现有量计算需求
		
		/// <summary>
		/// Walks demand rows in order and reduces each "结存量" by the stock on hand. It stops at the
		/// first row that stock cannot fully cover, leaving pointrequire on that row.
		/// </summary>
		private void CalByOnhand()
		{
			//冲减需求
			while(pointrequire < requirerows.Length)
			{
				decimal sum = System.Convert.ToDecimal(requirerows[pointrequire]["结存量"]);
				// Safety stock is never consumed. Example: on hand 100, safety 20 and demand 90
				// fails since 100-90-20 < 0, so only the stock above safety is netted and the rest
				// goes to open orders.
				if(_onhand - sum - _safqty >= 0)
				{
					requirerows[pointrequire]["结存量"] = 0;
					
					//修改同时现存量
					_onhand -= sum;

					//指针下移
					pointrequire++;
				}
				else
				{
					decimal avail = System.Math.Max(_onhand - _safqty, 0);
					// Same example as above: avail is 80, the row keeps 10 open, and on-hand drops
					// to 20, the safety stock.
					sum = System.Convert.ToDecimal(requirerows[pointrequire]["结存量"]) - avail;
					_onhand -= avail;
					requirerows[pointrequire]["结存量"] = sum;
					break;
				}
			}


			//需求全部满足，则冲减全部供应单
			if(pointrequire == requirerows.Length)
			{
				// Runs only when stock covered every demand row. Each supply row then gets a
				// negative "重规划量" equal to its whole remaining quantity.
				while(pointsupply < supplyrows.Length)
				{
					//取令单余量
					supplyrows[pointsupply]["重规划量"] = -System.Convert.ToDecimal(supplyrows[pointsupply]["令单余量"]);
					pointsupply++;
				}
			}
		}

		#endregion

		#region 根据订单计算

		/// <summary>
		/// Pairs the remaining demand with existing supply, one pointer each. A covered demand
		/// moves pointrequire on, and an exhausted supply moves pointsupply on. Demand left when
		/// supply runs out is passed on to CalByPlan.
		/// </summary>
		private void CalByOrder()
		{
			//处理需求与供应,有供应量冲减,根据需求日期延长供应日期
			while(pointrequire < requirerows.Length)
			{
				if(pointsupply >= supplyrows.Length)
				{
					break;
				}
				//按订单处理
				decimal sum = System.Convert.ToDecimal(requirerows[pointrequire]["结存量"]);
					
				//新订单判断
				if(supplyrows[pointsupply]["反溯单号"].Equals("") && supplyrows[pointsupply]["反溯行号"].Equals(0))
				{
					//延长重规划日
					supplyrows[pointsupply]["重规划日"] = ((System.DateTime)requirerows[pointrequire]["供需日期"]).CompareTo(System.DateTime.Today) < 0 ? System.DateTime.Today : requirerows[pointrequire]["供需日期"];
					//当前供应量
					decimal qty = System.Convert.ToDecimal(supplyrows[pointsupply]["令单余量"]);
					// New-order branch: the supply's "重规划日" becomes the demand date, or today if
					// that date is past. Coverage is tested against the supply's full "令单余量".
					if(sum <= qty)
					{
						supplyrows[pointsupply]["重规划量"] = sum - qty ;
						RecordOrderRelation(requirerows[pointrequire],supplyrows[pointsupply]);
						pointrequire++;
					}
					else
					{
						// Supply is too small, so it is marked fully used and the same demand row
						// is tried against the next supply row.
						supplyrows[pointsupply]["重规划量"] = 0;
						RecordOrderRelation(requirerows[pointrequire],supplyrows[pointsupply]);
						pointsupply++;
					}
				}
				else
				{
					// Uses the magnitude of the current "重规划量", so a surplus left by an earlier
					// demand carries forward. For example, 50 against demand 30 leaves -20, and a
					// next demand of 15 leaves -5.
					decimal qty = System.Math.Abs(System.Convert.ToDecimal(supplyrows[pointsupply]["重规划量"]));
					if(sum <= qty)
					{
						supplyrows[pointsupply]["重规划量"] = sum - qty;
						RecordOrderRelation(requirerows[pointrequire],supplyrows[pointsupply]);
						pointrequire++;
					}
					else
					{
						supplyrows[pointsupply]["重规划量"] = 0;
						RecordOrderRelation(requirerows[pointrequire],supplyrows[pointsupply]);		//整供
						pointsupply++;
					}
				}
			}

		}

		/// <summary>
		/// 建立订单反应关系
		/// </summary>
		/// <param name="RqrRow"></param>
		/// <param name="SupRow"></param>
		private void RecordOrderRelation(System.Data.DataRow RqrRow,System.Data.DataRow SupRow)
		{
			// Links a demand row to an existing supply row. "数量" is the supply's remaining
			// quantity, not the demand amount.
			System.Data.DataRow row = _container.Tables["计划管理_供需子表"].NewRow();

			row["审核单号"] = SupRow["审核单号"];
			row["审核行号"] = SupRow["审核行号"];

			// Demand rows of type "9" are referenced by their audit number and line, and other
			// rows by their forecast number and line.
			row["预测单号"] = RqrRow["令单形态"].Equals("9") ? RqrRow["审核单号"] : RqrRow["预测单号"];
			row["行号"] = RqrRow["令单形态"].Equals("9") ? RqrRow["审核行号"] : RqrRow["预测行号"];
			row["物料编号"] = (string)_part;
			row["完工日期"] = RqrRow["供需日期"];

			row["数量"] = SupRow["令单余量"];
			row["需求类型"] = RqrRow["令单形态"];
			row["供应类型"] = SupRow["令单形态"];
			row["MPS件"] = (string)_mpsok;

			_container.Tables["计划管理_供需子表"].Rows.Add(row);
		}

		#endregion

		#region 根据预测需求计算

		/// <summary>
		/// Creates one planned supply row per remaining demand row. Only the first row of each date
		/// window carries the summed quantity.
		/// </summary>
		private void CalByPlan()
		{
			// Example: a window of 7 days and demand on days 1, 3 and 10. The day 1 row gets the
			// sum for days 1 and 3, the day 3 row gets 0, and the day 10 row starts a new window.
			pointnext = pointrequire;
			//处理需求与供应,有供应量冲减,根据需求日期延长供应日期
			while(pointrequire < requirerows.Length)
			{
				//按期间的要求产生供应订单
				decimal qty = pointnext == pointrequire ? PeriodQty(pointrequire,(System.DateTime)requirerows[pointrequire]["供需日期"]) : 0 ;
				
				//配置
				ConfigureRow(requirerows[pointrequire]);

				//正规处理
				SupplyRow(qty,requirerows[pointrequire]);
				
				//指针下移
				pointrequire ++;
			}
		}

		/// <summary>
		/// Only for demand rows with a non-blank "产品配制". Matching configured structure rows that
		/// are effective on the need date become child demand rows in "计划管理_预测需求". They are not
		/// added to requirerows, so this instance does not net them.
		/// </summary>
		private void ConfigureRow(System.Data.DataRow Row)
		{
			if(Row["产品配制"].ToString().Trim()=="") return;

			decimal qty = System.Convert.ToDecimal(Row["结存量"]);
			decimal number;
			System.DateTime needdate = (System.DateTime)Row["供需日期"];
			string filter = string.Format("父项编号='{0}' AND 产品配制 is not null",System.Convert.ToString(Row["物料编号"]));
			System.Data.DataRow[] Rows = _container.Tables["产品结构_结构计算"].Select(filter);
			foreach(System.Data.DataRow r in Rows)
			{
				// Every option in the demand's configuration must appear in the structure row's
				// list. A blank structure configuration matches everything.
				if(BlurCompare((string)(Row["产品配制"]),(string)(r["产品配制"])) && needdate.CompareTo(r["生效日期"]) >= 0 && needdate.CompareTo(r["失效日期"]) <= 0)
				{
					// Example: usage 2, open demand 30 and batch 10 give 2*30/10 = 6.
					number = System.Convert.ToDecimal(r["使用数量"]) * qty / _batchqty;
					
					//新建行加入预测需求表
					System.Data.DataRow newRow = _container.Tables["计划管理_预测需求"].NewRow();

					newRow["物料编号"] = r["子项编号"];
					newRow["供需日期"] = Row["供需日期"];
					newRow["优先级别"] = 0;
					newRow["令单形态"] = 9;
					newRow["预测单号"] = Row["预测单号"];
					newRow["预测行号"] = Row["预测行号"];
					// Examples: a counter of 1234567 gives "GEN234567", and 42 gives "GEN000042".
					newRow["审核单号"] = "GEN" + System.Convert.ToString(_lastmps % 1000000).PadLeft(6,'0');
					_lastmps++;
					newRow["审核行号"] = 1;
					newRow["低位代码"] = (int)_llc;
					newRow["审核日期"] = "1900-1-1";
					newRow["MPS件"] = _mpsok;
					newRow["截止日期"] = "1900-1-1";
					newRow["令单余量"] = number;
					newRow["毛需求量"] = 0;
					newRow["净需求量"] = 0;
					newRow["重规划日"] = "1900-1-1";
					newRow["重规划量"] = 0;
					newRow["备注"] = "MRP";
					newRow["令单原量"] = number;
					newRow["分配数量"] = 0;
					newRow["物料编号2"] = "******";
					newRow["供需日期2"] = "2099-12-31";
					newRow["令单形态2"] = "9";
					newRow["结存量"] = number;
					newRow["产品配制"] = Row["产品配制"];
					_container.Tables["计划管理_预测需求"].Rows.Add(newRow);
				}
			}
		}

		/// <summary>
		/// Lead time is computed from the unadjusted quantity. Convert.ToInt32 rounds half to even,
		/// so fixed 3, base 100, variable 2 and qty 250 give 3+2*2 = 7 days. Quantity is then
		/// raised to the minimum, rounded up to the multiple, capped at the maximum and optionally
		/// rounded. For example, 7 with minimum 10, multiple 4 and maximum 100 becomes 12. A zero
		/// maximum caps any quantity to zero.
		/// </summary>
		private void SupplyRow(decimal qty,System.Data.DataRow Row)
		{
			//计算提前期
			double lead = System.Convert.ToDouble(_lead + System.Convert.ToInt32(qty / _varbase) * _duration);

			//是否大于最小订货量
			qty = qty > 0 && qty < _minqty ? _minqty : qty;

			//是否满足批量倍数
			qty = System.Convert.ToDecimal(System.Math.Ceiling(System.Convert.ToDouble(qty / _mutqty))) * _mutqty ;

			//是否大于最大订货量
			qty = qty > _maxqty ? _maxqty : qty ;

			//是否是整数
			qty = _rounded.Equals("Y") ? System.Math.Round(qty,0) : qty;

			System.Data.DataRow newRow = _container.Tables["计划管理_预测供应"].NewRow();

			newRow["物料编号"] = Row["物料编号"];
			newRow["供需日期"] = Row["供需日期"];
			newRow["优先级别"] = 0;
			newRow["令单形态"] = "4";
			newRow["预测单号"] = Row["预测单号"];
			newRow["行号"] = Row["预测行号"];
			// This uses modulo 1000000, the same as configured demand rows, so both share one
			// GEN number range. The shared counter still moves on after each use.
			newRow["审核单号"] = "GEN" + System.Convert.ToString(_lastmps % 1000000).PadLeft(6,'0');
			_lastmps++;
			newRow["审核行号"] = 1;
			newRow["产品配制"] = Row["产品配制"];
			// Stores 99 minus the low-level code, so code 2 is written as 97.
			newRow["低位代码"] = (int)(99 - _llc);
			// Start date is the need date minus lead time, moved back to a working day. ChildRows
			// uses it as the children's need date.
			newRow["审核日期"] = DateWork(((System.DateTime)(Row["供需日期"])).AddDays(-lead));
			newRow["MPS件"] = _mpsok;
			newRow["截止日期"] = "1900-1-1";
			newRow["令单余量"] = qty;
			newRow["毛需求量"] = 0;
			newRow["净需求量"] = 0;
			newRow["重规划日"] = "1900-1-1";
			newRow["重规划量"] = 0;
			newRow["备注"] = "MRP";
			newRow["令单原量"] = qty;
			newRow["预约数量"] = 0;
			_container.Tables["计划管理_预测供应"].Rows.Add(newRow);

			// Records the demand's "结存量" as the link quantity. Child demand is exploded only when
			// the adjusted quantity is positive, so zero rows within a window create no children.
			RecordPlanRelation(Row,newRow);
			//递归向下供应
			if(qty > 0)ChildRows(qty, newRow);
		}

		/// <summary>
		/// Explodes unconfigured structure rows that are effective on the supply's need date. Each
		/// child row reuses the supply's audit number and line, which ties it back to its parent
		/// order.
		/// </summary>
		private void ChildRows(decimal need, System.Data.DataRow newRow)
		{
			string filter = string.Format("父项编号='{0}' and 产品配制 is null",(string)newRow["物料编号"]);
			System.Data.DataRow[] Rows = _container.Tables["产品结构_结构计算"].Select(filter);
			//将子项数据加入需求表
			foreach(System.Data.DataRow r in Rows)
			{
				System.DateTime efdate = System.Convert.ToDateTime(r["生效日期"]);
				System.DateTime evdate = System.Convert.ToDateTime(r["失效日期"]);
				System.DateTime date = (System.DateTime)newRow["供需日期"];
				decimal number = System.Convert.ToDecimal(r["使用数量"]);
					
				//与生产日期比较
				if(date.CompareTo(efdate) >= 0 && date.CompareTo(evdate) <= 0)
				{
					System.Data.DataRow nr = _container.Tables["计划管理_预测需求"].NewRow();

					nr["物料编号"] = r["子项编号"];
					nr["供需日期"] = newRow["审核日期"];
					nr["优先级别"] = 0;
					nr["令单形态"] = "9";
					nr["预测单号"] = newRow["预测单号"];
					nr["预测行号"] = newRow["行号"];
					nr["产品配制"] = newRow["产品配制"];
					nr["审核单号"] = newRow["审核单号"];
					nr["审核行号"] = newRow["审核行号"];
					nr["低位代码"] = System.DBNull.Value;
					nr["审核日期"] = "1900-1-1";
					nr["MPS件"] = null;
					nr["截止日期"] = "1900-1-1";
					// Example: need 12, usage 3 and batch 4 give 9, written to the remaining,
					// original and open quantity columns alike.
					nr["令单余量"] = need * number / _batchqty;
					nr["毛需求量"] = 0;
					nr["净需求量"] = 0;
					nr["重规划日"] = "1900-1-1";
					nr["重规划量"] = 0;
					nr["备注"] = "MRP";
					nr["令单原量"] = need * number / _batchqty;
					nr["分配数量"] = 0;
					nr["物料编号2"] = "******";
					nr["供需日期2"] = "2099-12-31";
					nr["令单形态2"] = "9";
					nr["结存量"] = need * number / _batchqty;

					_container.Tables["计划管理_预测需求"].Rows.Add(nr);
				}
			}
		}

		/// <summary>
		/// 建立供需关系
		/// </summary>
		/// <param name="RqrRow"></param>
		/// <param name="SupRow"></param>
		private void RecordPlanRelation(System.Data.DataRow RqrRow,System.Data.DataRow SupRow)
		{
			// Same as RecordOrderRelation, except that "数量" comes from the demand's open quantity.
			System.Data.DataRow row = _container.Tables["计划管理_供需子表"].NewRow();

			row["审核单号"] = SupRow["审核单号"];
			row["审核行号"] = SupRow["审核行号"];

			row["预测单号"] = RqrRow["令单形态"].Equals("9") ? RqrRow["审核单号"] : RqrRow["预测单号"];
			row["行号"] = RqrRow["令单形态"].Equals("9") ? RqrRow["审核行号"] : RqrRow["预测行号"];
			row["物料编号"] = (string)_part;
			row["完工日期"] = RqrRow["供需日期"];

			row["数量"] = RqrRow["结存量"];
			row["需求类型"] = RqrRow["令单形态"];
			row["供应类型"] = SupRow["令单形态"];
			row["MPS件"] = (string)_mpsok;

			_container.Tables["计划管理_供需子表"].Rows.Add(row);
		}

		/// <summary>
		/// 计算需要计算期间的需求数量
		/// </summary>
		/// <param name="i"></param>
		/// <param name="StartDate"></param>
		private decimal PeriodQty(int i,System.DateTime StartDate)
		{
			decimal temp = 0 ;
			pointnext = i;
			while(i < requirerows.Length)
			{
				
				// Sums consecutive rows dated from StartDate through StartDate plus _maxperiod
				// days and moves pointnext past them. The loop stops at the first row outside the
				// window, so later in-window rows count only if rows are sorted by date.
				if(((System.DateTime)requirerows[i]["供需日期"]).CompareTo(StartDate) >=0 && ((System.DateTime)requirerows[i]["供需日期"]).CompareTo(StartDate.AddDays(_maxperiod)) <=0)
				{
					temp += System.Convert.ToDecimal(requirerows[i]["结存量"]);
					pointnext ++;
					i++;
				}
				else
				{
					_date = (System.DateTime)requirerows[i]["供需日期"];
					break;
				}
			}
			return temp;
		}

		#endregion

		/// <summary>
		/// 模糊比较子字符集
		/// </summary>
		/// <param name="strSource"></param>
		/// <param name="strContainer"></param>
		/// <returns></returns>
		private bool BlurCompare(string strSource, string strContainer)
		{
			// Splits both lists on commas and trims each item. For example, "A,B" against "A, B,
			// C" is true, and "A,D" against the same list is false.
			if(strContainer.Trim() == "") return true;//空则返回成功
			if(strSource.Trim() == "") return false;//源空，则返回失败
			
			string[] sArray=strSource.Split(',');
			string[] cArray=strContainer.Split(',');

			System.Collections.ArrayList CA = new System.Collections.ArrayList();
			//将容器加入数组
			foreach(string t in cArray)
				CA.Add(t.Trim());

			foreach(string s in sArray)
			{
				if(!CA.Contains(s.Trim()))
					return false;
			}
			return true;
		}

		/// <summary>
		/// 根据工厂设置向前类推考虑工作日
		/// </summary>
		/// <param name="NeedDate"></param>
		/// <returns></returns>
		private System.DateTime DateWork(System.DateTime NeedDate)
		{
			//是过去或今日则返回原日期
			if(NeedDate.Date.CompareTo(System.DateTime.Today) <= 0)
			{
				// Today or earlier is returned unchanged, time included. This also stops the
				// recursion below.
				return NeedDate;
			}

			//期望日不是工作日则向前推
			string filter = "公历日期 = #" + NeedDate.ToShortDateString() + "#";
			// A date missing from the factory calendar is not a working day, so the date steps
			// back one day at a time. With weekends absent, a Sunday becomes Friday.
			System.Data.DataRow[] rows = _container.Tables["基础信息_工厂日历"].Select(filter);
					
			if(rows.Length == 0)
			{
				//向前推一天
				NeedDate = NeedDate.AddDays(-1);
				NeedDate = DateWork(NeedDate);
			}
			return NeedDate;
		}
	}
}
