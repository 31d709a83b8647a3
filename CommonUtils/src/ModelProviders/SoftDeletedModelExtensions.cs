using D23API.Base;

namespace CommonUtils.ModelProviders
{
    /// <summary>
    /// Расширения для мягко удаляемых моделей
    /// </summary>
    public static class SoftDeletedModelExtensions
    {
        /// <summary>
        /// Обновление модели, если модель для удаления
        /// </summary>
        public static T UpdateSoftDeleted<T>(this T model) where T : IBaseModel
        {
            // Only ISoftDeletedModel types are touched; any other model is returned as it came.
            var safe_deleted_model = model as ISoftDeletedModel;
            if (safe_deleted_model != null && safe_deleted_model.ModelState == ModelStateEnum.ReadyToDelete)
            {
                safe_deleted_model.Deleted = 1;
                // Forced, because a ReadyToDelete model ignores a plain request for Changed.
                model.SetModelState(ModelStateEnum.Changed, forced: true);
            }
            return model;
        }
    }
}
