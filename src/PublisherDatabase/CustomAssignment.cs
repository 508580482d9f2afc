/*
 * Identifies one custom duty by Index, which Publisher matches against requested indices.
 */
using System.Xml.Serialization;

namespace MSATools.PublisherDatabase
{
	public class CustomAssignment
	{
		private int _Index = 0;

		[XmlAttribute]
		public int Index
		{
			get
			{
				return ( _Index );
			}
			set
			{
				_Index = value;
			}
		}
	}
}
