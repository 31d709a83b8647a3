/*
 * Holds two constant log ids, one for the service log and one for its user log.
 */
namespace TORBEVIA.Schedule.Types.Interfaces
{
  public static class IntegrationServiceDefs
  {
    public const string IntergationServiceLogId = "IntergationService";
    public const string IntergationServiceUserLogId = "IntergationServiceUserLog";
  }
}
