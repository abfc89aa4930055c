namespace DataReports
{

    /// <summary>
    /// ExpandableObjectConverter lets a property grid expand this object into its four margin
    /// properties; ToString supplies the collapsed label.
    /// </summary>
    [System.ComponentModel.TypeConverter( typeof(System.ComponentModel.ExpandableObjectConverter) )]
    public class Margins
    {
        float _Left_pm;
        float _Top_pm;
        float _Right_pm;
        float _Bottom_pm;

        /// <summary>
        /// Every margin defaults to 1.0, the value the ShouldSerialize methods and ToString treat
        /// as unchanged.
        /// </summary>
        public Margins()
        {
            _Left_pm = 1.0F;
            _Top_pm = 1.0F;
            _Right_pm = 1.0F;
            _Bottom_pm = 1.0F;
        }

        public Margins(float left, float top, float right, float bottom)
        {
            _Left_pm = left;
            _Top_pm = top;
            _Right_pm = right;
            _Bottom_pm = bottom;
        }

        [System.ComponentModel.TypeConverter(typeof(TypeConverterMargin_zm))]
        public float Bottom
        {
            get { return _Bottom_pm; }
            set { _Bottom_pm = value; }
        }
        /// <summary>
        /// The designer consults this to skip saving Bottom while it equals the 1.0 default, so
        /// only changed margins are written.
        /// </summary>
        public bool ShouldSerializeBottom()
        {
            return (Bottom != 1.0);
        }

        [System.ComponentModel.TypeConverter(typeof(TypeConverterMargin_zm))]
        public float Left
        {
            get { return _Left_pm; }
            set { _Left_pm = value; }
        }
        public bool ShouldSerializeLeft()
        {
            return (Left != 1.0); 
        }

        [System.ComponentModel.TypeConverter(typeof(TypeConverterMargin_zm))]
        public float Right
        {
            get { return _Right_pm; }
            set { _Right_pm = value; }
        }
        public bool ShouldSerializeRight()
        {
            return (Right != 1.0); 
        }

        [System.ComponentModel.TypeConverter(typeof(TypeConverterMargin_zm))]
        public float Top
        {
            get { return _Top_pm; }
            set { _Top_pm = value; }
        }
        public bool ShouldSerializeTop()
        {
            return (Top != 1.0); 
        }

        /// <summary>
        /// Shows "(none)" only while all four margins equal 1.0; changing any one gives
        /// "(Margins)".
        /// </summary>
        public override string ToString()
        {
            return (_Top_pm == 1.0F && _Right_pm == 1.0F &&
                _Bottom_pm == 1.0F && _Left_pm == 1.0F) ? "(none)" : "(Margins)";
        }
    }
}
