/*
 * Stores energy once, in GJ, and exposes it in three units. Every setter converts into that single
 * field and raises change events for all three names, because each unit is derived from it. The
 * indexer maps 0, 1 and 2 to GJ, MWh and GKal. value picks the index through
 * CGlobal.GetUnitEnergy.
 */
namespace USBDataViewer
{
    public class EnergyUnit : BasePropertyChanged
    {
        decimal _energyGJ;
        decimal kMWh = 3.6M;     // 1 МВт·ч = 3.6 ГДж
        decimal kGKal = 4.1868M; // 1 Гкал = 4.1868 ГДж
        public virtual void PropertiesChanged()
        {
            OnPropertyChanged("GJ");
            OnPropertyChanged("MWh");
            OnPropertyChanged("GKal");
        }
        public decimal this[int index]
        {
            get
            {
                switch (index)
                {
                    // On reads, any index other than 1 or 2 falls through to GJ.
                    default:
                    case 0:
                        return GJ;
                    case 1:
                        return MWh;
                    case 2:
                        return GKal;
                }
            }
            // The setter stores the value in that unit; unknown indexes are ignored.
            set
            {
                switch (index)
                {
                    default:
                        return;
                    case 0:
                        GJ = value;
                        break;
                    case 1:
                        MWh = value;
                        break;
                    case 2:
                        GKal = value;
                        break;
                }
            }
        }

        public decimal value
        {
            get
            {
                return this[CGlobal.GetUnitEnergy()];
            }
        }

        /// <summary>
        /// The operators compare the stored GJ values; == is not overloaded, so equality is still
        /// by reference.
        /// </summary>
        public static bool operator <(EnergyUnit x, EnergyUnit y)
        {
            return x._energyGJ < y._energyGJ;
        }
        public static bool operator > (EnergyUnit x, EnergyUnit y)
        {
            return x._energyGJ > y._energyGJ;
        }
        public decimal GJ
        {
            get
            {
                return _energyGJ;
            }
            set
            {
                _energyGJ = value;
                PropertiesChanged();
            }
        }
        public decimal MWh
        {
            get
            {
                // 7.2 GJ divided by 3.6 gives 2 MWh.
                return _energyGJ / kMWh;
            }
            set
            {
                _energyGJ = value * kMWh;
                PropertiesChanged();
            }
        }
        public decimal GKal
        {
            get
            {
                // 8.3736 GJ divided by 4.1868 gives 2 GKal.
                return _energyGJ / kGKal;
            }
            set
            {
                _energyGJ = value * kGKal;
                PropertiesChanged();
            }
        }
    }
}
