/*
 * Holds four float page margins, each defaulting to 1.0 and exposed as properties that a property
 * grid shows as one expandable group. Each ShouldSerialize method tells designer serialization to
 * skip a side still at 1.0. ToString labels the group "(none)" only when all four sides sit at
 * that default.
 */
namespace DataReports
{

    [System.ComponentModel.TypeConverter( typeof(System.ComponentModel.ExpandableObjectConverter) )]
    public class Margins
    {
        float _Left;
        float _Top;
        float _Right;
        float _Bottom;

        /// <summary>
        /// A new instance has every side at 1.0, so nothing is serialized for it.
        /// </summary>
        public Margins()
        {
            _Left = 1.0F;
            _Top = 1.0F;
            _Right = 1.0F;
            _Bottom = 1.0F;
        }

        public Margins(float left, float top, float right, float bottom)
        {
            _Left = left;
            _Top = top;
            _Right = right;
            _Bottom = bottom;
        }

        [System.ComponentModel.TypeConverter(typeof(TypeConverterMargin))]
        public float Bottom
        {
            get { return _Bottom; }
            set { _Bottom = value; }
        }
        public bool ShouldSerializeBottom()
        {
            // Bottom widens to double, and 1.0 is exact in both types, so 1.0F returns false and
            // 1.5F returns true.
            return (Bottom != 1.0);
        }

        [System.ComponentModel.TypeConverter(typeof(TypeConverterMargin))]
        public float Left
        {
            get { return _Left; }
            set { _Left = value; }
        }
        public bool ShouldSerializeLeft()
        {
            return (Left != 1.0); 
        }

        [System.ComponentModel.TypeConverter(typeof(TypeConverterMargin))]
        public float Right
        {
            get { return _Right; }
            set { _Right = value; }
        }
        public bool ShouldSerializeRight()
        {
            return (Right != 1.0); 
        }

        [System.ComponentModel.TypeConverter(typeof(TypeConverterMargin))]
        public float Top
        {
            get { return _Top; }
            set { _Top = value; }
        }
        public bool ShouldSerializeTop()
        {
            return (Top != 1.0); 
        }

        public override string ToString()
        {
            // For example, left 2 with the other sides at 1 gives "(Margins)".
            return (_Top == 1.0F && _Right == 1.0F &&
                _Bottom == 1.0F && _Left == 1.0F) ? "(none)" : "(Margins)";
        }
    }
}
