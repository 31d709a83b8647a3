/*
 * Generates random sample data. Each block gets a fixed-format title with its id and eight media
 * items. Each item has random times, a title and an artist picked from the sample arrays, and
 * constant name and file values.
 */
using System;

namespace TestModule.Model
{
    class Emulator
    {
        /// <summary>
        /// One Random per Emulator, shared by all items it creates, so successive items differ.
        /// </summary>
        private Random _Rnd = new Random();

        #region Сэмплы

        private static readonly string[] TitleSamples = new[]
        {
            "Дуэт",
            "Джингл 07 средний",
            "Синий вечер",
            "Джингл 04 короткий",
            "Тоже является частью вселенной",
            "One Way ticket",
            "2014 все о лете 08",
      "Свидетельство ДР"        };

        private static readonly string[] ArtistSamples = new[]
        {
            "Ал.Шевченко;Алсу",
            "Эд Шульжевский",
            "Александр Иванов",
            "Eruption",
            "Андрей Губин",
            "Андрей Державин",
            "Андрей Серов"
        };

        #endregion

        public Emulator()
        {
        }

        /// <summary>
        /// Создаёт блок медиа-элементов.
        /// </summary>
        public BlockItem CreateBlock(int id)
        {
            // For id 3 the title ends in "main 3".
            BlockItem blockData = new BlockItem { Title = "R 15:00:15 ( 00:15 ) DDB: main " + id };

            int count = 8;
            for (int i = 0; i < count; i++)
            {
                var item = CreateItem(blockData);
                blockData.Items.Add(item);
            }
            return blockData;
        }

        /// <summary>
        /// Создаёт элемент списка
        /// </summary>
        public MediaItem CreateItem(BlockItem b)
        {
            // Next(n) returns 0..n-1, so both indexes stay inside their arrays.
            int i1 = _Rnd.Next(TitleSamples.Length);
            int i2 = _Rnd.Next(ArtistSamples.Length);
            // Each Next bound is exclusive, so Start is at most 22:58:58 and Duration at most
            // 19:58.
            MediaItem item = new MediaItem
            {
                Start = new TimeSpan(_Rnd.Next(23), _Rnd.Next(59), _Rnd.Next(59)),
                Duration = new TimeSpan(0, _Rnd.Next(20), _Rnd.Next(59)),
                Type = MediaContainerTypeId.Music,
                Title = TitleSamples[i1],
                Artist = ArtistSamples[i2],
                FIO = new Controls.Sample.MySimple() {Name = "Иван", Family = "Иванов"},
                File = new MediaFile() { FileName = "Имя файла" }
            };

            // End is derived rather than drawn; the largest case, 22:58:58 plus 19:58, gives
            // 23:18:56, so it stays within the day.
            item.End = item.Start + item.Duration;
            // Back-reference to the owning block; the caller still adds the item to the block's
            // list.
            item.Block = b;
            return item;
        }

    }
}
