using System;
using System.ComponentModel;
using CommonUtils.Annotations;
using JetBrains.Annotations;
using D23API.Base;

namespace CommonUtils.ModelProviders
{
    /// <summary>
    /// Any setter other than ModelState that calls OnPropertyChanged also asks for the Changed state; SetModelState
    /// decides whether that request is kept.
    /// </summary>
    public abstract class BaseModel : IBaseModel, INotifyPropertyChanged
    {
        #region Конструкторы

        public BaseModel() : this(0) { }

        public BaseModel(int id)
        {
            _id = id;
        }

        #endregion
        
        #region Свойства

        private int _id;
        public int Id
        {
            get { return _id; }
            set
            {
                // An equal value returns early, so no event fires and the state is left alone.
                if (value == _id) return;
                _id = value;
                OnPropertyChanged();
            }
        }

        private ModelStateEnum _modelState;
        public ModelStateEnum ModelState
        {
            get { return _modelState; }
            set
            {
                // Raises OnPropertyChanged, which does not request Changed for this property,
                // so the assigned value is kept.
                if (value == _modelState) return;
                _modelState = value;
                OnPropertyChanged();
            }
        }

        #endregion
        
        #region Методы

        /// <summary>
        /// Установка состояния модели
        /// </summary>
        /// <param name="state">Состояние</param>
        /// <param name="forced">Принудительная смена, отменит проверки на возможность смены в данном случае</param>
        public void SetModelState(ModelStateEnum state, bool forced = false)
        {
            if (!forced)
            {
                // A New or ReadyToDelete model keeps its state when an edit asks for Changed, so a
                // new record stays New and a deletion mark is not lost.
                if ((ModelState == ModelStateEnum.New
                    || ModelState == ModelStateEnum.ReadyToDelete)
                    && state == ModelStateEnum.Changed) return;
            }
            ModelState = state;
            if(ModelStateChanged != null) ModelStateChanged.Invoke(this, ModelState);
        }

        /// <summary>
        /// Событие, возникает при изменении состояния модели
        /// </summary>
        public event EventHandler<ModelStateEnum> ModelStateChanged;

        #endregion
        
        #region PropertyChanged
        
        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string property_name = null)
        {
            // Runs before PropertyChanged, so listeners already see the updated state.
            if (property_name != "ModelState") SetModelState(ModelStateEnum.Changed);
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(property_name));
        }

        #endregion
    }
}
