/*
 * Declares a by-name lookup of media block templates, with a separate check for whether a named
 * template exists.
 */
using System.ComponentModel.Composition;
using NetHelpers;
using TORBEVIA.Service;
using TORBEVIA.Schedule.TypesFactory;
using TORBEVIA.Media;
using TORBEVIA.Schedule.Types;
using TORBEVIA.Schedule;

namespace TORBEVIA.ScheduleManager
{
  public interface IMediaBlockTemplates
  {
    IMediaBlock GetMediaBlockTemplate(string template_name);
    bool IsBlockTemplateExists(string template_name);
  }
}
