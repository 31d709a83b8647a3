using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using JesseJohnston;
using MediaPlanner.Forms;
using MediaPlanner.ObjectModel;
using Xunit;

namespace MediaPlanner.Tests
{
    /// <summary>
    /// The dialog that maps schedules to tariff scales: the network chosen in its combo box picks the
    /// rows it shows.
    /// </summary>
    public class MapEntitiesFormTests
    {
        [Fact]
        public void Choosing_a_network_shows_the_rows_of_that_network_only()
        {
            Network all = new Network { Name = "(All)" }, city = new Network(1) { Name = "City" }, coast = new Network(2) { Name = "Coast" };
            var names = new Dictionary<int, string> { { 5, "City FM" }, { 6, "Coast FM" }, { 7, "City Rock" } };
            var entities = new List<MapEntitiesForm.MapEntity>
            {
                new MapEntitiesForm.MapEntity(names, new Dictionary<int, string>(), 0, 5, network: city),
                new MapEntitiesForm.MapEntity(names, new Dictionary<int, string>(), 0, 6, network: coast),
                new MapEntitiesForm.MapEntity(names, new Dictionary<int, string>(), 0, 7, network: city),
            };
            using (var form = new MapEntitiesForm(new List<Network> { all, city, coast }, "Map", "Schedule", "Scale", "Select", entities))
            {
                form.Show();
                var combo = (ComboBox)typeof(MapEntitiesForm).GetField("channelsComboBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                var rows = (ObjectListView<MapEntitiesForm.MapEntity>)typeof(MapEntitiesForm)
                    .GetField("_mapObjectListView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                var choose = typeof(MapEntitiesForm).GetMethod("channelsComboBox_SelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance);

                combo.SelectedItem = city;
                choose.Invoke(form, new object[] { combo, System.EventArgs.Empty });
                Assert.Equal(new[] { "City FM", "City Rock" }, System.Linq.Enumerable.Select(rows, x => x.LeftName));

                combo.SelectedItem = all;
                choose.Invoke(form, new object[] { combo, System.EventArgs.Empty });
                Assert.Equal(3, rows.Count);
            }
        }
    }
}
