/*
 * Builds a daily record: the base classes decode the totals and period differences, then the daily
 * error codes, weighted temperatures and average pressures are read at daily offsets.
 */
namespace USBDataViewer
{
    public class CDailyValues : CRangeValues
    {
        public CDailyValues(in byte[] byData, in CBaseValues valueOld, string mdnSys1, string mdnSys2) : base(in byData, in valueOld)
        {
            CodeError(in byData, DataAdress.code1ErrDay, DataAdress.code2ErrDay, DataAdress.code3ErrDay);
            AvgTemper(byData, mdnSys1, mdnSys2, DataAdress.sumTemperDay, DataAdress.countTemperDay, DataAdress.wghtTemperDay);
            AvgPressure(in byData, DataAdress.avgPressureDay, DataAdress.countPressureDay);
        }
    }
}
