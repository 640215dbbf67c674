/*
 * Index entry in Bom.ItemHash for one item: the head of its occurrence chain, the deepest level
 * recorded for it, and the stock not yet allocated.
 */
namespace brametra.CommonUtility.Boms
{
	public class BomItemMap
	{
		// 指向该编号最早的BomNode，
		// 为了快速的实现正向递归，将最早的偏置链表移到头部，实现首节保留
		public int LowLevelCode;
		public double Stock;
		public BomNode Node;

		public BomItemMap()
		{
		}

		public BomItemMap(BomNode node)
		{
			LowLevelCode=node.LevelCode;
			Node=node;
		}

		public BomItemMap(BomNode node,double dblStock)
		{
			LowLevelCode=node.LevelCode;
			Node=node;
			Stock=dblStock;
		}
	}
}
