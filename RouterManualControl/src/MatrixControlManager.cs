/*
 * Owns two matrix controls, built from the first and second matrix settings, and forwards their
 * events to its own subscribers. A configuration change is passed on as OnMatrixConfigReply,
 * together with that control's current config. A status change is passed on as
 * OnChangeActiveMatrix, reporting the type of whichever control is active at that moment. Activate
 * and Deactivate are passed to both controls in list order.
 */
using System.Collections.Generic;
using MatrixTypes;

namespace RouterManualControl
{
  public class MatrixControlManager : IMatrixManager
  {
    public event ChangeActiveMatrixEvent OnChangeActiveMatrix;
    public event MatrixConfigReply OnMatrixConfigReply;

    List<IMatrixControl> MatrixControls = new List<IMatrixControl>();

    public MatrixControlManager(IRouterControlSettings settings)
    {
      // The order matters: ActiveMatrixControl returns the first active control, so if both report
      // active, the first matrix wins.
      MatrixControls.Add(new MaxtixControl(new MatrixControlProtocol(settings.FirstMatrixSettings)));
      MatrixControls.Add(new MaxtixControl(new MatrixControlProtocol(settings.SecondMatrixSettings)));

      // Подписка на события матриц.
      foreach (IMatrixControl matrixCtrl in MatrixControls)
      {
        matrixCtrl.OnMatrixConfigChange += new MatrixConfigChange(OnMatrixConfigChange);
        matrixCtrl.OnMatrixStatusChange += new MatrixStatusChange(OnMatrixStatusChange);
      }
    }

    /// <summary>
    /// Обработка событий изменения конфигурации матрицы.
    /// </summary>
    void OnMatrixConfigChange(IMatrixControl matrixCtrl)
    {
      // Если есть подписчики на событие - отсылаем все данные.
      if (OnMatrixConfigReply != null)
      {
        // The config is read from the control that raised the change, not from the active one.
        OnMatrixConfigReply(matrixCtrl, matrixCtrl.GetMatrixConfig());
      }
    }

    /// <summary>
    /// Обработка событий об изменении состояния матриц.
    /// </summary>
    void OnMatrixStatusChange(IMatrixStatus status)
    {
      if (OnChangeActiveMatrix == null)
        return;

      // The type is taken from the control that is active now, not from the status argument.
      IMatrixControl matrixCtrl = ActiveMatrixControl;

      // If neither control reports active, subscribers receive ActiveMatrixType.Unknown.
      OnChangeActiveMatrix(matrixCtrl != null ? matrixCtrl.Settings.ActiveMatrixType : ActiveMatrixType.Unknown);
    }

    public IMatrixControl ActiveMatrixControl
    {
      // List.Find returns null when no control matches.
      get { return MatrixControls.Find(ctrl => ctrl.IsActive()); }
    }

    /// <summary>
    /// Запуск данной службы.
    /// </summary>
    public void Activate()
    {
      foreach (IMatrixControl matrix in MatrixControls)
      {
        matrix.Activate();
      }
    }

    /// <summary>
    /// Остановка данной службы.
    /// </summary>
    public void Deactivate()
    {
      foreach (IMatrixControl matrix in MatrixControls)
      {
        matrix.Deactivate();
      }
    }
  }
}
