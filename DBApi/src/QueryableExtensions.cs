/*
 * Builds LINQ expression trees for queries, most of them filter predicates over PH, ATTRIBS and
 * ATTRIB_VALS. Some build members by name from strings at run time; others compose fixed lambdas.
 * Combine and CombineOr join predicates through LinqKit and then Expand them, which inlines the
 * invocations PredicateBuilder creates so a query provider sees one plain lambda.
 * CreateFilterForNested and CreateFilterByName build on CreateBaseFilterForAttrValls, which limits
 * rows to one attribute and to rows not marked deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using TORBEVIA.Schedule.Types;
using LinqKit;
using PI = LinqKit.PredicateBuilder;
using XP = LinqKit.ExtensionsCore;

namespace DBApi
{
    public static class QueryableExtensions
    {
        /// <summary>
        /// Separates levels in tree-structured category names, as in "Root\Child".
        /// </summary>
        public const char TREE_CATEGORY_SPLITTER = '\\';
        public static readonly string SubCategorySeparator = TREE_CATEGORY_SPLITTER.ToString();
        /// <summary>
        /// Builds p =&gt; p.sortField and calls Queryable.OrderBy or OrderByDescending through the
        /// provider, so the sort stays part of the query; an unknown property name makes
        /// Expression.Property throw.
        /// </summary>
        public static IQueryable<T> OrderByField<T>(this IQueryable<T> q, string sortField, bool ascending)
        {
            var param = Expression.Parameter(typeof(T), "p");
            var prop = Expression.Property(param, sortField);
            var exp = Expression.Lambda(prop, param);
            string method = ascending ?  "OrderBy" : "OrderByDescending";
            Type[] types = { q.ElementType, exp.Body.Type };
            MethodCallExpression mce = Expression.Call(typeof(Queryable), method, types, q.Expression, exp);
            return q.Provider.CreateQuery<T>(mce);
        }

        /// <summary>
        /// Builds x =&gt; test on the named property, choosing the test by method_name and property
        /// type; unknown names fall through to an instance method call.
        /// </summary>
        public static Expression<Func<T, bool>> FilterbyField<T>(string property_name, string keyword, string method_name)
        {
            var param_exp = Expression.Parameter(typeof(T), "x");
            var property = Expression.Property(param_exp, property_name);
            Expression filter;
            if (method_name == "Equals" && property.Type == typeof(string)) {
                var method = typeof(string).GetMethod("Equals", new Type[] { typeof(string) });
                // Only the keyword is upper-cased; the property value is compared as stored.
                var keyword_exp = Expression.Constant(keyword.ToUpper());
                filter = Expression.Call(property, method, keyword_exp);
            } else if (method_name == "<=" && property.Type == typeof(DateTime)) {
                // Written as date >= property, which means property <= date; DateTime.Parse uses
                // the current culture and throws FormatException on unreadable text.
                var dateExpression = Expression.Constant(DateTime.Parse(keyword));
                filter = Expression.GreaterThanOrEqual(dateExpression, property);
            } else if (method_name == ">=" && property.Type == typeof(DateTime)) {
                var dateExpression = Expression.Constant(DateTime.Parse(keyword));
                filter = Expression.GreaterThanOrEqual(property, dateExpression);
            } else if (method_name == ">" && property.Type == typeof(DateTime)) {
                var dateExpression = Expression.Constant(DateTime.Parse(keyword));
                filter = Expression.GreaterThan(property, dateExpression);
            } else if (method_name == "==" && property.Type == typeof(DateTime)) {
                var dateExpression = Expression.Constant(DateTime.Parse(keyword));
                filter = Expression.Equal(property, dateExpression);
            } else {
                var keyword_exp = Expression.Constant(keyword);
                // Calls the named method on the property with one string argument, such as
                // Contains or StartsWith; Expression.Call throws if no such method exists.
                filter = Expression.Call(property, method_name, null, keyword_exp);
            }
            var result = Expression.Lambda<Func<T, bool>>(filter, param_exp);
            return result;
        }

        /// <summary>
        /// ANDs a new field filter in front of an existing predicate, both invoked on a fresh
        /// parameter; Expand then inlines the invocations.
        /// </summary>
        public static Expression<Func<T, bool>> FilterbyFieldExt<T>(this Expression<Func<T, bool>> right, string property_name, string keyword, string method_name)
        {
            Expression<Func<T, bool>> left = FilterbyField<T>(property_name, keyword, method_name);
            var param_exp = Expression.Parameter(typeof(T), "x");
            var invoked_left = Expression.Invoke(left, param_exp);
            var merged = Expression.AndAlso(invoked_left, Expression.Invoke(right, param_exp));
            var result = Expression.Lambda<Func<T, bool>>(merged, param_exp);
            return result.Expand();
        }

        /// <summary>
        /// Builds x =&gt; x.property_name; T2 must match the property type or Expression.Lambda
        /// throws.
        /// </summary>
        public static Expression<Func<T, T2>> Field<T, T2>(string property_name)
        {
            var param_exp = Expression.Parameter(typeof(T), "x");
            var property = Expression.Property(param_exp, property_name);
            var result = Expression.Lambda<Func<T, T2>>(property, param_exp);
            return result.Expand();
        }

        public static Expression<Func<PH, bool>> CreateFilterByAttribVals(AttributeValueRequest request)
        {
            Expression<Func<PH, bool>> result;
            // AttribValueId chooses the filter: -1 matches every PH, -2 matches PH with no live
            // value of AttribId, and any other value requires a live link to that value id.
            switch (request.AttribValueId) {
                case -1:
                    var phParameter1 = Expression.Parameter(typeof(PH), "ph");
                    result = Expression.Lambda<Func<PH, bool>>(Expression.Constant(true, typeof(Boolean)), phParameter1);
                    break;
                case -2:
                    var phParameter2 = Expression.Parameter(typeof(PH), "ph");
                    // Reflection finds the Enumerable.All overload taking a sequence and a
                    // Func<T,bool>; Single throws unless exactly one overload matches.
                    var call2 = Expression.Call(null,
                        typeof(Enumerable).GetMethods()
                            .Where(m => m.Name == "All" && m.IsGenericMethodDefinition
                                        && m.IsStatic == true
                                        && m.GetGenericArguments().Length == 1
                                        && m.GetParameters().Length == 2
                                        && m.ReturnType == typeof(bool)
                                        && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(new[] {
                                            typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]),
                                            typeof(Func<,>).MakeGenericType(m.GetGenericArguments()[0], typeof(bool))
                                        })
                            ).Single().MakeGenericMethod(typeof(PH_TO_ATTRVALS)),
                        Expression.Property(phParameter2,
                            typeof(PH).GetMethod("get_PH_TO_ATTRVALS", BindingFlags.NonPublic | BindingFlags.Public |
                                                                       BindingFlags.Instance, null, new Type[] { },
                                null)),
                        (Expression<Func<PH_TO_ATTRVALS, bool>>) (attrvals =>
                            (attrvals.ATTRIB_VALS.attr_id != request.AttribId || attrvals.ATTRIB_VALS.Deleted != 0)
                            ));
                    result = Expression.Lambda<Func<PH, bool>>(call2, phParameter2);
                    break;
                default:
                    var phParameter = Expression.Parameter(typeof(PH), "ph");
                    // Same lookup as for -2, but for Enumerable.Any.
                    var call = Expression.Call(null,
                        typeof(Enumerable).GetMethods()
                            .Where(m => m.Name == "Any" && m.IsGenericMethodDefinition 
                                        && m.IsStatic == true 
                                        && m.GetGenericArguments().Length == 1
                                        && m.GetParameters().Length == 2
                                        && m.ReturnType == typeof(bool)
                                        && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(new[] { 
                                            typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]),
                                            typeof(Func<,>).MakeGenericType(m.GetGenericArguments()[0], typeof(bool))
                                        })
                        ).Single().MakeGenericMethod(typeof(PH_TO_ATTRVALS)),
                        Expression.Property(phParameter, typeof(PH).GetMethod("get_PH_TO_ATTRVALS", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new Type[] { }, null)),
                        (Expression<Func<PH_TO_ATTRVALS, bool>>)(attrvals => attrvals.ATTRIB_VALS.id == request.AttribValueId && attrvals.ATTRIB_VALS.Deleted == 0)
                    );
                    result = Expression.Lambda<Func<PH, bool>>(call, phParameter);
                    break;
            }
            return result;
        }

        public static Expression<Func<PH, bool>> CreatePhFilter(int partition, int archive)
        {
            Expression<Func<PH, bool>> result =
                (ph => ph.Archive == archive && ph.Deleted == 0);
            // Partition 0 means no restriction on PH.Type.
            if (partition == 0)
                return result;
            result = PI.And<PH>(result, 
                (ph => ph.Type == partition));
            return result;
        }

        public static Expression<Func<PH, bool>> CreatePhWithAttribValueFilter(int partition, int archive, AttributeValueRequest request = null) {
            var result = CreatePhFilter(partition, archive);
            if (request != null) {
                var attributeExpression = CreateFilterByAttribVals(request);
                result = PI.And(result, attributeExpression);
            }
            // Expand inlines the invocations that PI.And added, leaving one lambda a provider can
            // translate.
            return XP.Expand(result);
        }

        public static Expression<Func<ATTRIBS, bool>> CreateAttribFilter(int? partition = null, string name = null, string nick = null)
        {
            // Starts from an always-true predicate so each optional condition can be ANDed onto
            // it.
            Expression<Func<ATTRIBS, bool>> result = (attrib => (true == true));
            if (partition.HasValue) {
                // Attributes of type 0 are kept with those of the requested partition.
                result = result.Combine( attrib => attrib.Type == partition || attrib.Type == 0);
            }
            if (!string.IsNullOrEmpty(name)) {
                result = result.Combine(attribs => attribs.Name == name);
            }
            if (!string.IsNullOrEmpty(nick)) {
                result = result.Combine(attribs => attribs.NICK == nick);
            }
            return result;
        }

        /// <summary>
        /// Matches live values of one attribute, with attribute id 1 by default; partition 0 skips
        /// the Type test.
        /// </summary>
        public static Expression<Func<ATTRIB_VALS, bool>> CreateBaseFilterForAttrValls(int partition = 0, int attribute_id = 1)
        {
            Expression<Func<ATTRIB_VALS, bool>> result =
                (attr_vals => attr_vals.attr_id == attribute_id && attr_vals.Deleted == 0);
            if (partition == 0)
                return result;
            return result.Combine(attr_vals => attr_vals.Type == partition);
        }

        public static Expression<Func<ATTRIB_VALS, bool>> CreateFilterByName(string name, int partition,
                                                                             int attribute_id)
        {
            Expression<Func<ATTRIB_VALS, bool>> baseFilter = CreateBaseFilterForAttrValls(partition, attribute_id);
            Expression<Func<ATTRIB_VALS, bool>> predicate =
                (attrib_vals => attrib_vals.Name.ToUpper() == name.ToUpper());
            return baseFilter.Combine(predicate);
        }

        public static Expression<Func<ATTRIB_VALS, bool>> CreateFilterAttrVals(string root_name)
        {
            // The separator is appended, so root "A" matches "A\B" and "A\B\C" but not "A" itself
            // or "AB".
            string name = root_name + SubCategorySeparator;
            Expression<Func<ATTRIB_VALS, bool>> result =
                (attr_vals => attr_vals.Name.StartsWith(name));
            return result;
        }

        /// <summary>
        /// Matches the live descendants of a value under the same attribute, using its Type as the
        /// partition, so Type 0 adds no type test.
        /// </summary>
        public static Expression<Func<ATTRIB_VALS, bool>> CreateFilterForNested(this ATTRIB_VALS attrib_vals)
        {
            Expression<Func<ATTRIB_VALS, bool>> baseFilter = CreateBaseFilterForAttrValls(attrib_vals.Type, attrib_vals.attr_id);
            Expression<Func<ATTRIB_VALS, bool>> filterAttrVals = CreateFilterAttrVals(attrib_vals.Name);
            return baseFilter.Combine(filterAttrVals);
        }

        /// <summary>
        /// Uses the default attribute id 1.
        /// </summary>
        public static Expression<Func<ATTRIB_VALS, bool>> CreateFilterForNested(int partition, string root_name)
        {
            Expression<Func<ATTRIB_VALS, bool>> baseFilter = CreateBaseFilterForAttrValls(partition);
            Expression<Func<ATTRIB_VALS, bool>> filterAttrVals = CreateFilterAttrVals(root_name);
            return baseFilter.Combine(filterAttrVals);
        }

        public static Expression<Func<TEntity, bool>> Combine<TEntity>(this Expression<Func<TEntity, bool>> a, Expression<Func<TEntity, bool>> b)
        {
            // PI.And joins the predicates with invocations; Expand replaces them with the
            // predicate bodies.
            Expression<Func<TEntity, bool>> result = PI.And(a, b);
            result = result.Expand();
            return result;
        }

        public static Expression<Func<TEntity, bool>> CombineOr<TEntity>(this Expression<Func<TEntity, bool>> a, Expression<Func<TEntity, bool>> b)
        {
            // Same as Combine but joins with OR.
            Expression<Func<TEntity, bool>> result = PI.Or(a, b);
            result = result.Expand();
            return result;
        }

    }
}
