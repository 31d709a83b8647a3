using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using TORBEVIA.ExpressionFilter;
using Xunit;

namespace Wpf.Tests
{
    public class ExpressionFilterTests
    {
        public enum Kind { Jingle = 1, Spot = 3 }

        public class Row
        {
            public string Title { get; set; }
            public int Length { get; set; }
            public int? Rating { get; set; }
            public DateTime Start { get; set; }
            public string KindCode { get; set; }
        }

        private static readonly Row[] Rows =
        {
            new Row { Title = "Morning news", Length = 30, Rating = 5, Start = new DateTime(2020, 1, 1, 8, 0, 0), KindCode = "3" },
            new Row { Title = "Evening show", Length = 120, Rating = null, Start = new DateTime(2020, 1, 2, 19, 30, 0), KindCode = "1" },
            new Row { Title = "Night news", Length = 60, Rating = 2, Start = new DateTime(2020, 1, 3, 23, 0, 0), KindCode = "3" },
        };

        private static string[] Titles<T>(FilterBase<T> filter) where T : Row
        {
            return Rows.Cast<T>().AsQueryable().Where(filter.QueryExpression).Select(r => r.Title).ToArray();
        }

        [Fact]
        public void TextFilterAcceptsTheRowsItsOperationMatches()
        {
            var filter = new TextFilterBase<Row>("Title") { StringValue = "news" };
            Assert.Equal(new[] { "Morning news", "Night news" }, Titles(filter));

            filter.SelectedItem = TextFilterEnum.StartsWith;
            filter.StringValue = "Evening";
            Assert.Equal(new[] { "Evening show" }, Titles(filter));

            filter.Not = true;
            Assert.Equal(new[] { "Morning news", "Night news" }, Titles(filter));
        }

        [Fact]
        public void TextFilterWithoutTextGivesNoPredicate()
        {
            Assert.Null(new TextFilterBase<Row>("Title").QueryExpression);
        }

        [Fact]
        public void IntFilterComparesByItsOperator()
        {
            var filter = new IntFilter<Row>("Length") { IntValue = 60 };
            Assert.Equal(new[] { "Night news" }, Titles(filter));

            filter.SelectedItem = IntFilterEnum.LessThan;
            Assert.Equal(new[] { "Morning news" }, Titles(filter));

            filter.SelectedItem = IntFilterEnum.GreaterThan;
            filter.Not = true;
            Assert.Equal(new[] { "Morning news", "Night news" }, Titles(filter));

            // Negation is the Not flag, not an operator.
            filter.SelectedItem = IntFilterEnum.Not;
            Assert.Throws<NotImplementedException>(() => filter.QueryExpression);
        }

        [Fact]
        public void NullableIntFilterSkipsRowsWithoutValue()
        {
            var filter = new NullableIntFilter<Row>("Rating") { IntValue = 3, SelectedItem = IntFilterEnum.LessThan };
            Assert.Equal(new[] { "Night news" }, Titles(filter));

            // The plain int constant cannot be compared with an int? member.
            Assert.Throws<InvalidOperationException>(() => new IntFilter<Row>("Rating").QueryExpression);
        }

        [Fact]
        public void DateFiltersCompareDatesAndTimesOfDay()
        {
            var date = new DateFilter<Row>("Start") { DateTimeValue = new DateTime(2020, 1, 2) };
            Assert.Equal(new[] { "Evening show", "Night news" }, Titles(date));

            date.SelectedItem = DataFilterEnum.Between;
            date.DateTimeValue = new DateTime(2020, 1, 1, 8, 0, 0);
            date.ToDateTimeValue = new DateTime(2020, 1, 2, 19, 30, 0);
            Assert.Equal(new[] { "Morning news", "Evening show" }, Titles(date));

            var time = new TimeToDateFilter<Row>("Start") { FromTime = new TimeSpan(12, 0, 0) };
            Assert.Equal(new[] { "Evening show", "Night news" }, Titles(time));

            time.SelectedItem = DataFilterEnum.Between;
            time.FromTime = new TimeSpan(7, 0, 0);
            time.ToTime = new TimeSpan(20, 0, 0);
            Assert.Equal(new[] { "Morning news", "Evening show" }, Titles(time));
        }

        [Fact]
        public void ComboBoxFilterComparesAnEnumAsTheTextOfItsNumber()
        {
            var filter = new ComboBoxFilter<Row, Kind>("KindCode") { SelectedValue = Kind.Spot };
            Assert.Equal(new[] { "Morning news", "Night news" }, Titles(filter));
            Assert.Equal(new[] { Kind.Jingle, Kind.Spot }, filter.Items.Keys.ToArray());

            Assert.Throws<ArgumentException>(() => new ComboBoxFilter<Row, string>("Title"));
        }

        [Fact]
        public void CombinerFilterStartsAndWithTrueAndOrWithFalse()
        {
            var row = Rows[0];
            Assert.True(new CombinerFilter<Row>(CombinerFilterEnum.And).QueryExpression.Compile()(row));
            Assert.False(new CombinerFilter<Row>(CombinerFilterEnum.Or).QueryExpression.Compile()(row));
            Assert.Null(new CombinerFilter<Row> { SelectedItem = null }.QueryExpression);
        }

        [Fact]
        public void ViewConditionShowsTheLocalizedSelection()
        {
            var filter = new CombinerFilter<Row>(CombinerFilterEnum.Or) { Not = true };
            Assert.Equal("not or", filter.ViewCondition);

            filter.SelectedItem = null;
            filter.Not = false;
            Assert.Equal(" not selected", filter.ViewCondition);
        }

        [Fact]
        public void AFilterSentAsDataContractFiltersTheSame()
        {
            var filter = new TextFilterBase<Row>("Title") { StringValue = "show", SelectedItem = TextFilterEnum.EndsWith };
            var serializer = new DataContractSerializer(typeof(TextFilterBase<Row>));
            TextFilterBase<Row> copy;
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, filter);
                stream.Position = 0;
                copy = (TextFilterBase<Row>)serializer.ReadObject(stream);
            }

            Assert.Equal("Title", copy.PropertyName);
            Assert.Equal(new[] { "Evening show" }, Titles(copy));
        }
    }
}
