namespace Solrovan.ManCamSystem.Objects
{
    /// <summary>
    /// состояние детектора
    /// </summary>
    public enum DetectorState
    {
        /// <summary>
        /// Values run from 0 to 6 in the order a detector moves toward switching. Code may compare
        /// them by number, so keep this order.
        /// </summary>
        None = 0,               //не определен, устанавливается только один раз, перед анализом: CheckState
        NotActive = 1,          //детектор неактивен
        Deactivating = 2,       //детектор правит в провисшем состоянии, ждет обнаружения
        Activating = 3,         //детектор правит в активное состояние, готовится к переключению
        NeedMapToCamera = 4,    //детектор переходит в активное состояние
        MapToCamera = 5,        //детектор уже перешел в активное состояние
        ActiveSwitch = 6        //детектор подтвердил свое присутствие в кадре, теперь он отвечает за переключение на камеру
    }
}
