/*
 * Defines the choices for how often automatic update checks run.
 */
namespace ActionpointUpdate
{
    public enum AutoUpdateCheckIntervals { EVERYDAY, EVERYOTHERDAY, EVERYWEEK, EVERYOTHERWEEK, EVERYMONTH, NEVER };
}
