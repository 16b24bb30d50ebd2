/*
 * Builds an hourly record: the base classes decode the totals and period differences first,
 * because AvgTemper needs rangeValue.mass, and then the hourly error codes, temperatures and
 * pressures follow.
 */
namespace USBDataViewer
{
    public class CHourlyValues : CRangeValues
    {
        public CHourlyValues(in byte[] byData, in CBaseValues valueOld, string mdnSys1, string mdnSys2) : base(in byData, in valueOld)
        {
            CodeError(in byData, DataAdress.code1ErrHour, DataAdress.code2ErrHour, DataAdress.code3ErrHour);
            AvgTemper(byData, mdnSys1, mdnSys2, DataAdress.sumTemperHour, DataAdress.countTemperHour, DataAdress.wghtTemperHour);
            AvgPressure(in byData, DataAdress.avgPressureHour, DataAdress.countPressureHour);
        }
    }
}
