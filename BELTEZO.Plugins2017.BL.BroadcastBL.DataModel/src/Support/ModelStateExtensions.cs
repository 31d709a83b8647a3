/*
 * Maps a model's own change flag onto Entity Framework's EntityState, for example New becomes
 * Added.
 */
using System.Data.Entity;
using D23API.Base;

namespace BELTEZO.Plugins2017.BL.BroadcastBL.DataModel.Support {
  public static class ModelStateExtensions {
    public static EntityState GetEntityState(this IBaseModel model) {
      switch (model.ModelState) {
        case ModelStateEnum.Unchanged:
          return EntityState.Unchanged;
        case ModelStateEnum.New:
          return EntityState.Added;
        case ModelStateEnum.Modified:
          return EntityState.Modified;
        case ModelStateEnum.Deleted:
          return EntityState.Deleted;
        // Any ModelState value other than the four above yields Detached, the state for an entity
        // the context does not track.
        default:
          return EntityState.Detached;
      }
    }
  }
}
