/*
 * Product, category and scope classes for the data grid samples, each exposing a UID marked with
 * DisplayName "PrimaryKey". GenerateTovarsList builds a flat product list in which every product
 * refers to one shared category list, and every category to one shared scope list. The constructor
 * taking a count and the Generate methods instead build separate random categories and scopes per
 * object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace TestModule.Model
{
    public class TovarObject
    {
        /// <summary>
        /// UID is another view of TovarName: writing it renames the product.
        /// </summary>
        [DisplayName("PrimaryKey")]
        public string UID { get { return TovarName; } set { TovarName = value; } }

        public string TovarName { get; set; }
        public double Price { get; set; }
        public List<TovarCategory> Categories { get; set; }

        public TovarObject()
        {
            Categories = new List<TovarCategory>();
        }

        /// <summary>
        /// Each category is generated with a scope count equal to categoriesCount, so 3 gives 3
        /// categories of 3 scopes each.
        /// </summary>
        public TovarObject(int categoriesCount)
        {
            var r = new Random();
            Categories = new List<TovarCategory>();
            for (int i = 0; i < categoriesCount; i++)
            {
                Categories.Add(TovarCategory.Generate(i, "Фрукты", categoriesCount, r));
            }
        }

        public static List<TovarObject> GenerateTovarsList(int countScopes, int countTovars, Random r)
        {
            var scopesList = new List<Scope>();
            for (int i = 0; i < countScopes; i++)
            {
                // Scope ids run 0..countScopes-1; names take a random number from 5000 to 5999.
                scopesList.Add(new Scope() { IdScope = i, ScopeName = String.Format("Scope {0}", r.Next(5000, 6000)) });
            }

            var categoriesList = new List<TovarCategory>();

            for (int i = 0; i < countScopes; i++)
            {
                // As many categories as scopes, all holding the same scopesList instance; category
                // names may repeat because the suffix is random below countScopes.
                categoriesList.Add(new TovarCategory() { CategoryName = String.Format("Категория_{0}", r.Next(countScopes)), IdCategory = i, ParentScopes = scopesList });
            }

            var tovarsList = new List<TovarObject>();
            for (int i = 0; i < countTovars; i++)
            {
                // Every product gets the same categoriesList instance, so a change to one
                // product's categories shows on all. Names draw from 0..countTovars-1 and can
                // repeat, and so can UIDs.
                tovarsList.Add(new TovarObject()
                {
                    Price = r.Next(10000, 12000),
                    TovarName = String.Format("Tovar_{0}", r.Next(countTovars)),
                    Categories = categoriesList 
                });
            }
            return tovarsList;
        }
    }

    public class TovarCategory
    {
        public int IdCategory { get; set; }
        public string CategoryName { get; set; }

        [DisplayName("Сфера деятельности")]
        public List<Scope> ParentScopes { get; set; }


        public static TovarCategory Generate(int idCategory, string category, int scopesCount, Random r)
        {
            // The id is random in 1..9 and the name suffix in 10..49, giving names like
            // "Фрукты_27"; scopesCount scopes are generated for the category.
            var result = new TovarCategory()
            {
                IdCategory = r.Next(1, 10),
                CategoryName = String.Format("{0}_{1}", category, r.Next(10, 50)),
                ParentScopes = Scope.GenerateScopes(scopesCount, r)
            };


            return result;
        }

        /// <summary>
        /// Setting UID parses with Convert.ToInt32: a non-numeric string throws FormatException and
        /// null gives 0.
        /// </summary>
        [DisplayName("PrimaryKey")]
        public string UID { get { return IdCategory.ToString(); } set { IdCategory = Convert.ToInt32(value); } }
    }

    public class Scope
    {
        public int IdScope { get; set; }

        public string ScopeName { get; set; }


        public static List<Scope> GenerateScopes(int count, Random r)
        {
            var result = new List<Scope>();
            for (int i = 0; i < count; i++)
            {
                // Ids and name numbers both come from 1..9, so scopes in one list can repeat.
                result.Add(new Scope()
                {
                    IdScope = r.Next(1, 10),
                    ScopeName = String.Format("scope_{0}", r.Next(1, 10))
                });
            }
            return result;
        }

        /// <summary>
        /// Formats with the invariant culture; the setter parses like TovarCategory.UID.
        /// </summary>
        [DisplayName("PrimaryKey")]
        public string UID { get { return IdScope.ToString(System.Globalization.CultureInfo.InvariantCulture); } set { IdScope = Convert.ToInt32(value); } }
    }

}
