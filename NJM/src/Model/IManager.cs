using System.Collections.Generic;
using NJM.Model;

namespace NJM.Model
{
   /// <summary>
   /// The contract for players, layouts, groups and phonogram buttons.
   /// </summary>
   public interface IManager
   {
      IEnumerable<INamedUnique> AvailablePlayers { get; }
      IPlayer GetPlayer(INamedUnique player_info);
      string SaveLayout(ILayout layout);
      IEnumerable<GroupInfo> GetGroups();
      INamedUnique SelectMdbItem();
      IEnumerable<GroupInfo> ChangeGroups(IEnumerable<GroupInfo> groups);
      void DeleteGroups(IEnumerable<string> groups);
      string GetLayoutsChangeStamp();
      /// <summary>
      /// A null uids array is the default. It is passed through to the implementation as is.
      /// </summary>
      IEnumerable<ILayoutInfo> GetLayouts(string[] uids = null);
      IEnumerable<ILayoutInfo> GetUserButtonLayouts();
      IEnumerable<ILayoutInfo> ChangeLayouts(IEnumerable<ILayoutInfo> layouts);
      void DeleteLayouts(IEnumerable<string> layouts);
      ILayout LoadLayout(string id);
      /// <summary>
      /// Добавляет в менеджер фонограмму, создаёт для не кнопку и сохраняет её в пустую раскладку.
      /// </summary>
      /// <param name="btn">Кнока содержащая путь к файлу.</param>
      /// <returns>Созданная кнопка.</returns>
      IButton AddPhonogram(IButton btn);
      /// <summary>
      /// Создать клонировать кнопку и обновить клонированную кнопку данными новой фонограммы
      /// </summary>
      /// <param name="btn">Кнопка содержащая путь к фаайлу</param>
      /// <param name="edit_ph_id">Id Кнопки которую необходимо меунять фонограммой</param>
      /// <returns>Отредактированная кнопка</returns>
      IButton EditPhonogram(IButton btn, string edit_ph_id);
      /// <summary>
      /// Получает время последнего изменения раскладки (макета)
      /// </summary>
      long GetLastModificationTime(string layout_id);
      /// <summary>
      /// Получить список всех доступных SJM и D3
      /// </summary>
      string[] GetAvailableDevices();
      /// <summary>
      /// This is separate from GetAvailableDevices, which lists the SJM and D3 devices.
      /// </summary>
      string[] GetAvailableRemoteDevices();

      /// <summary>
      /// Lets callers check readiness before using the other members.
      /// </summary>
      bool IsInitialized();
   }
}
