/*
 * Stores pressure once, in kPa, and derives kgs from it through the factor k. Setting either unit
 * rewrites the kPa field and raises events for both. The read-only indexer returns kPa for 0 and
 * kgs for any other index, and value picks the index through CGlobal.GetUnitPressure.
 */
namespace USBDataViewer
{
    public class PressureUnit : BasePropertyChanged
    {
        decimal _pressureKPa;
        decimal k = 0.0101971621297793M;
        public virtual void PropertiesChanged()
        {
            OnPropertyChanged("kPa");
            OnPropertyChanged("kgs");
        }
        public decimal this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0:
                        return kPa;
                    default:
                    case 1:
                        return kgs;
                }
            }
        }

        public decimal value
        {
            get
            {
                return this[CGlobal.GetUnitPressure()];
            }
        }

        public decimal kPa
        {
            get
            {
                return _pressureKPa;
            }
            set
            {
                _pressureKPa = value;
                PropertiesChanged();
            }
        }
        public decimal kgs
        {
            get
            {
                // 100 kPa times k gives 1.01971621297793.
                return _pressureKPa * k;
            }
            set
            {
                // Divides by k to go back to kPa, so setting 1 gives about 98.0665.
                _pressureKPa = value / k;
                PropertiesChanged();
            }
        }
    }
}
