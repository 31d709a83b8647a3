using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
// extensions for more specific system logic
using System.Data.Entity;
using System.Linq;

using TORBEVIA.Core;
using TORBEVIA.Schedule;

using TORBEVIA.Media;
using D23API;
using D23API.Fields;


using TORBEVIA.Schedule.Types;


using System.Data;
using System.Data.SqlClient;
using System.Data.Entity.Infrastructure;


using LinqKit;


using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Data.SqlClient;

namespace DBApi 
{
  public static class DBEntitiesExtensions
  {
    /// <summary>
    /// Get all sub categories ids (nested)
    /// Получить все вложенные категории (дерево)
    /// </summary>
    /// <param name="db">обект базы данных</param>
    /// <param name="root_categories">категории с которых надо начать</param>
    /// <param name="include_roots">включены ли в результат переданные в root_categories категории</param>
    /// <returns>Все дочерние категории всех категорий из переданных в root_categories</returns>
    static public IEnumerable<int> GetAllSubCatIds(this DBEntities db, IEnumerable<int> root_categories, bool include_roots)
    {
      // выбираем все записи того же типа, что и корневая категория,
      // имя которых начинается с имени корневой категории и "\"
      var tmp = (from root in db.ATTRIB_VALS// dirs
                    join sub in db.ATTRIB_VALS on root.Type equals sub.Type
                    where root_categories.Contains(root.id) && sub.Name.StartsWith(root.Name + "\\")
                    select sub.id);// выбираем только id найденных категорий
      

      // включать ли в результат переданные категории
      return include_roots ? root_categories.Concat(tmp) : tmp;
    }


    #region GetItemsWithIdNumberInCategories

    /// <summary>
    /// Получить список записей по списку номеров
    /// </summary>
    /// <param name="db">объект, отвечающий за работу с БД</param>
    /// <param name="id_numbers">список номеров по которым надо получить записи</param>
    /// <param name="root_categories">список категорий, в которых есть эти номера</param>
    /// <param name="keep_order">против переданные номера надо расположить точно также точно также как в в переданные в id_numbers. Примичание:
    /// Функция работает быстро если записей не много на сервер(~1к), иначе необходимо вызывать эту функцию для 
    /// групп номеров по 1к и склеивать в единый список в клиенте</param>
    /// <returns>Записи</returns>
    static public IEnumerable<PH> GetItemsWithIdNumberInCategories(this DBEntities db, IEnumerable<string> id_numbers, IEnumerable<int> root_categories, bool keep_order)
    {
        // получаем все id вложенных категорий
        var subcat = db.GetAllSubCatIds(root_categories, true);

        // новый запрос
        var items = db.PH.
                       Where(ph =>
                              ph.Archive == 0 && // on air
                              ph.Deleted == 0 && // not deleted
                              ph.PH_TO_ATTRVALS.Any(ptoa => subcat.Contains(ptoa.attrval_id)) && // есть привязки к категориям
                              id_numbers.Contains(ph.ID_Number));  // есть привязки к иид            
        
				// Without keep_order the records come back in whatever order the database returns
				// them.
				if (!keep_order)
					return items; // все нормально и так в порядке

				// The join walks id_numbers first, so results follow the caller's number order; a
				// number matched by several records yields each of them, and a number repeated in
				// id_numbers yields its records again.
				var sorted =
					from number in id_numbers
					join ph in items
					on number equals ph.ID_Number
					select ph;

				return sorted;
    }
    #endregion

    #region GetItemsBase

    static public IEnumerable<IDataBaseItem> GetItemsBase
      (this DBEntities ctx, 
      DbConverterPh converter_ph, 
      PartitionEnum partition, 
      int skip, int take, 
      SortOrder order, 
      List<AttributeValueRequest> requests,
      out int all_item_count, 
      int archive = 0,
      string field_name = "SmplSize",
      FieldOperation filters = null, 
      int[] forbidden = null, 
      IEnumerable<UserPropertyValueRequest> user_property_request = null)
    {
      

      
      // With no attribute requests nothing is queried and the count is reported as zero.
      if (requests.Count == 0)
      {
        all_item_count = 0;
        return new List<IDataBaseItem>(0);
      }


      // Records are only read here, so change detection is switched off to speed up loading and
      // converting them.
      var auto_detect_changes = ctx.Configuration.AutoDetectChangesEnabled;
      ctx.Configuration.AutoDetectChangesEnabled = false;

      // добавляем к фильтру методов отбора строк свой фильтр // фильтор построен ( и не построен ) по принципу
      // раздел И определенный фильтр ( атрибут ) ИЛИ либо атрибут такой то или такой то
      var predicates_result = QueryableExtensions.CreatePhFilter((int)partition, archive);

      // добавление к запросу фильтров от классов атрибутов
      foreach (var attrval in requests)
      {
        // Each attribute request is AND-ed in, so a record must meet every request as well as the
        // partition and archive filter.
        var new_predicate = QueryableExtensions.CreateFilterByAttribVals(attrval);

        // создаем фильтр по атрибутам
        predicates_result = predicates_result.And(new_predicate);
      }
    
      // via like 
      if (filters != null && !string.IsNullOrEmpty(filters.FieldName))
      {
        if (string.IsNullOrEmpty(filters.Operation))
        {
          // Writing "Equals" here changes the caller's filters object, so it keeps that operation
          // after this call.
          filters.Operation = "Equals";//If null or Empty make it Equals to prevent Nullpointer exception
        }    		
        // filters.Argument is read through ToString, so it must not be null once FieldName is set.
        Expression<Func<PH, bool>> expr2 = QueryableExtensions.FilterbyField<PH>(filters.FieldName, filters.Argument.ToString(), filters.Operation);
        predicates_result = predicates_result.And(expr2);		
      }

		// forbidden
		if (forbidden != null && forbidden.Any()) 
		{
				// ptoa.ATTRIB_VALS.id  incorrect result
				Expression<Func<PH, bool>> expr1 =
						ph =>
								ph.PH_TO_ATTRVALS
										.Any(attrvals =>
												// admin profile by default
												forbidden.Contains(attrvals.ATTRIB_VALS.id) && attrvals.ATTRIB_VALS.attr_id == 1
										);


						// -2 in forbidden also admits records that have no attribute value of
						// attr_id 1 at all, by OR-ing that case into the forbidden-list match.
						if (forbidden.Contains(-2))
						{
								var expr2 = (Expression<Func<PH, bool>>)(ph =>
												ph.PH_TO_ATTRVALS
														.Count(attrvals => attrvals.ATTRIB_VALS.attr_id == 1) ==
												0);
								// Expand inlines the OR-ed expressions so Entity Framework can
								// translate the combined predicate to SQL.
								expr1 = expr1.Or(expr2).Expand();
						}

						predicates_result = predicates_result.And(expr1);
				}


				// дополнительный фильтр пользовательский
				{
					 if (user_property_request != null)
					 {
							 // Each property adds an AND condition, so a record must match every
							 // requested name/value pair, not just one of them.
							 foreach (var usre_prop in user_property_request)
							 {
									 // так-как здесь замикание переменных users_prop повторят предидущий
									 // сохраняем текущий
									 var current_usre_prop = usre_prop;

									 // перечень атрибутов для фильтрации
									 // установленных пользователем
									 var select = (Expression<Func<PH, bool>>)
											 ((ph) => ph.ph_val_reflection
													 .Any((ph_val_reflection) =>
															 ph_val_reflection.name == current_usre_prop.Name &&
															 ph_val_reflection.val_str == current_usre_prop.ValStr));
									 predicates_result = predicates_result.And(select);
							 }
					 }

					 // Expand runs once after all And/Or calls, so every predicate built above
					 // reaches Where as a single translatable expression.
					 predicates_result = predicates_result.Expand(); 
				}
				

				// HERE USE!  WHERE
				var items = ctx.PH.Where(predicates_result);

			// The total is counted before sorting and paging, so all_item_count reports every
			// matching record, not just the returned page.
			using (new TORBEVIA.Core.DbgLock(null, "PH.Count"))
					all_item_count = items.Count();

			// если пользователь меняет сортировку, не первый раз
			switch (field_name)
			{
					// The "when" guards must stay ahead of the plain "SmplSize" and "Runtime"
					// cases, because those plain cases catch every remaining order and sort
					// descending.
					case "SmplSize" when order == SortOrder.Ascending:
							// The sort key is SmplSize minus Ph_Stop minus Ph_Start; for example
							// 1000, 100 and 50 give 850.
							items = items.OrderBy(ph => ph.SmplSize - ph.Ph_Stop - ph.Ph_Start);
							break;
					case "Runtime" when order == SortOrder.Ascending:
							// Runtime also subtracts StartNext and StartThis; for example 1000,
							// 100, 50, 20 and 30 give 800.
							items = items.OrderBy(ph => ph.SmplSize - ph.Ph_Stop - ph.Ph_Start - ph.StartNext - ph.StartThis);
							break;
					case "SmplSize":
							items = items.OrderByDescending(ph => ph.SmplSize - ph.Ph_Stop - ph.Ph_Start);
							break;
					case "Runtime":
							items = items.OrderByDescending(ph => ph.SmplSize - ph.Ph_Stop - ph.Ph_Start - ph.StartNext - ph.StartThis);
							break;
					default:
							// Any other name is passed to OrderByField as it stands, so it has to
							// be a sortable field of PH.
							items = items.OrderByField(field_name, order == SortOrder.Ascending);
							break;
			}

			
			// запрос данных формируется отложенный
			// paginat

			List<IDataBaseItem> result;
			// A negative take skips paging, so every sorted matching record is loaded and
			// converted.
			if (take < 0)
			{
					result = new List<IDataBaseItem>(); // empty list
			}
			else
			{
					items = items.Skip(skip).Take(take); // send filter options
					// The list capacity is set to take, the largest page that Take can return.
					result = new List<IDataBaseItem>(take);
			}

			using (new TORBEVIA.Core.DbgLock(null, "DbConverterPh.CreateDataBaseItem"))
					foreach (var ph in items)
							result.Add(converter_ph.CreateDataBaseItem(ph, ctx));
			ctx.Configuration.AutoDetectChangesEnabled = auto_detect_changes;
			return result;
		}

    #endregion
  }  
}
