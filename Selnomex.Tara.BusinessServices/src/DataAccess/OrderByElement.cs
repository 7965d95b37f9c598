/*
 * One ORDER BY term made of a column expression and a direction. ToString renders it with padding,
 * for example "Name DESC ".
 */
namespace Selnomex.Tara.BusinessServices.DataAccess
{
	public class OrderByElement
	{
		public enum Direction
		{
			ASCENDING,
			DESCENDING
		}

		private Direction _direction;
		private string _clause;

		public OrderByElement(string clause, Direction direction)
		{
			_direction = direction;
			_clause = clause;
		}

		public string Clause { get { return _clause; } }

		public override string ToString() {
			return _clause + (_direction==Direction.ASCENDING ? " ASC " : " DESC ");
		}
	}
}
