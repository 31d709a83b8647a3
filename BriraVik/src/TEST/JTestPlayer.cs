/*
 * Test IPlayer that plays nothing: it holds three generated layouts in Data and tracks playing
 * buttons in an observable JTestPlayingState. SetLayout picks a layout from Data and shows its
 * first page. ClickButton toggles a button, together with the buttons it links to, in
 * PlayingButtons, and Stop disposes and clears every entry. The static GeneratePages and
 * GenerateButtons also supply pages to JTestManager, and their shared counter keeps button ids
 * unique across all pages generated in the process. Change notifications are raised only for
 * CurrentLayout, CurrentPageId and SliderPosition.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Infrastructure.Prism;
using NJM.Model;

namespace BriraVik.TEST
{
    public class JTestPlayer: NotificationObjectEx, IPlayer
    {
        private ILayout _currentLayout;

        public string Id { get; set; }

        public string Title { get; set; }

        public string StateDescription { get; private set; }

        public IEnumerable<ILayoutInfo> Data { get; set; }

        public ILayout CurrentLayout
        {
            get { return _currentLayout; }
            set
            {
                _currentLayout = value;
                RaisePropertyChanged("CurrentLayout");
            }
        }

        public ILayout PlayingLayout { get; private set; }

        /// <summary>
        /// Plain auto-property; only SetPage raises its change notification.
        /// </summary>
        public string CurrentPageId { get; set; }

        public IPlayingState PlayingButtons { get; set; }

        public float SliderPosition { get; set; }

        public bool NeedToRefresh { get; set; }

        public bool IsPFL { get; set; }

        public IEnumerable<AirDeviceInfo> AirDevices { get; set; }

        public string PFLDevice { get; set; }

        public void SetNjmEditorMode(bool mode)
        {
        }
        /// <summary>
        /// Конструктор.
        /// </summary>
        public JTestPlayer()
        {
            // This must stay a JTestPlayingState, because Stop casts PlayingButtons to that type.
            PlayingButtons = new JTestPlayingState();

            // формируем набор тестовых компоновок
            Data = new ObservableCollection<ILayoutInfo>()
            {
                new JTestLayout("1", "Layout 1", GeneratePages(15)),
                new JTestLayout("2", "Layout 2", GeneratePages(15)),
                new JTestLayout("3", "Layout 3", GeneratePages(10))
            };
        }

        /// <summary>
        /// Обновить текущую компоновку (при редактировании).
        /// </summary>
        public void RefreshCurrentLayout()
        {
            // Turns the fifth button of the first page into a pentagon; in generated pages that is
            // the middle, Star-shaped button of the second row. If the page has fewer than five
            // buttons, nothing changes.
            var firstPage = CurrentLayout.Pages.FirstOrDefault();
            var butt = firstPage.Buttons.ElementAtOrDefault(4);
            if (butt != null)
            {
                butt.FigureType = Figures.Pentagon;
            }
        }

        /// <summary>
        /// Клик по кнопке.
        /// </summary>
        /// <param name="button_id">Идентификатор кнопка.</param>
        public void ClickButton(string button_id)
        {
            // Prefers the layout being shown and falls back to the one passed to LoadLayout; the
            // clicked button is searched for across all of that layout's pages.
            var originalLayout = CurrentLayout ?? PlayingLayout;
            var origButt = GetAllButtons(originalLayout).FirstOrDefault(c => c.Id == button_id);

            // A button already in PlayingButtons is switched off; otherwise it is switched on.
            var existing = PlayingButtons.FirstOrDefault(c => c.ButtonId == button_id);
            if (existing != null)
            {
                ((IDisposable)existing).Dispose();
                // The linked entries are collected into an array before removal, because
                // PlayingButtons cannot change while the query enumerates it.
                PlayingButtons.Remove(existing);
                // отключаем кнопки ссылок
                var removed = PlayingButtons.Where(pb => origButt.NextButtons.Any(c => c.BtnId == pb.ButtonId)).ToArray();
                foreach (var pb in removed)
                {
                    PlayingButtons.Remove(pb);
                }
            }
            else
            {
                // включаем кнопки ссылок
                foreach (var btnLink in origButt.NextButtons)
                {
                    // Linked buttons go in first with State None, and the clicked button follows
                    // with the Awaiting state its constructor sets. For example, clicking the
                    // first button of page0 adds two entries: the first button of page1, then the
                    // clicked button itself.
                    var pb = new JTestPlayingButton(btnLink.BtnId);
                    pb.State = ButtonStates.None;
                    PlayingButtons.Add(pb);
                }


                // включаем эту кнопку
                var newPb = new JTestPlayingButton(button_id);
                PlayingButtons.Add(newPb);
            }

        }

        /// <summary>
        /// Остановить воспроизведение компоновки.
        /// </summary>
        public void Stop()
        {
            // Counts down so RemoveAt never skips an entry; each entry is disposed first to stop
            // its timer.
            var list = (JTestPlayingState) PlayingButtons;
            for (int i = PlayingButtons.Count - 1; i >= 0; i--)
            {
               ((IDisposable)list[i]).Dispose();
               list.RemoveAt(i);
            }
        }

        public void StopDev(int dev_index)
        {
            // dev_index is not used; every playing button is stopped.
            Stop();
        }

        /// <summary>
        /// Загрузить компоновку.
        /// </summary>
        /// <param name="layout_id">Идентификатор компоновки.</param>
        public void SetLayout(string layout_id)
        {
            // Looks only in Data; an unknown id, or an entry that is not an ILayout, leaves
            // CurrentLayout null.
            CurrentLayout = Data.FirstOrDefault(c => c.Id == layout_id) as ILayout;
            // "page0" is the id that GeneratePages gives the first page.
            SetPage("page0");
        }

        /// <summary>
        /// Загрузить компоновке (после загрузки).
        /// </summary>
        /// <param name="layout">Компоновка.</param>
        public void LoadLayout(ILayout layout)
        {
            // Stored without notification; ClickButton uses it when CurrentLayout is null.
            PlayingLayout = layout;
        }

        /// <summary>
        /// Отобразить страницу компоновки.
        /// </summary>
        /// <param name="page_id">Идентификатор страницы.</param>
        public void SetPage(string page_id)
        {
            CurrentPageId = page_id;
            RaisePropertyChanged("CurrentPageId");
        }

        /// <summary>
        /// Установить положение ползунка
        /// </summary>
        /// <param name="pos">Положение.</param>
        public void SetSliderPosition(float pos)
        {
            SliderPosition = pos;
            RaisePropertyChanged("SliderPosition");
        }

        /// <summary>
        /// Получить параметры плеера СЖМ.
        /// </summary>
        /// <returns>Параметры плеера.</returns>
        public SjmPlayerSettings GetSjmPlayerSettings()
        {
            return null;
        }

        /// <summary>
        /// Изменить параметры плеера СЖМ.
        /// </summary>
        /// <param name="settings">Параметры плеера СЖМ.</param>
        public void SetSjmPlayerSettings(SjmPlayerSettings settings)
        {
        }

        /// <summary>
        /// Получить список готовых к запуску компоновоч.
        /// </summary>
        public void GetReadyLayouts()
        {
        }

        /// <summary>
        /// Получить все кнопки компоновки.
        /// </summary>
        /// <param name="layout">Компоновка.</param>
        /// <returns>Кнопки компоновки.</returns>
        private IEnumerable<IButton> GetAllButtons(ILayout layout)
        {
            // Flattens the buttons of every page, in page order.
            return layout.Pages.SelectMany(p => p.Buttons, (p, button) => button);
        }

        /// <summary>
        /// Генератор архива страниц.
        /// </summary>
        /// <param name="count">Кол-во страниц.</param>
        /// <returns>Список страниц.</returns>
        public static IEnumerable<JTestPage> GeneratePages(int count)
        {
            string[] backgrounds = 
            {
                "pack://application:,,,/BriraVik;component/Images/music_girl_1.jpg",
                "pack://application:,,,/BriraVik;component/Images/music_girl_3.jpg",
            };

            var pages = new List<JTestPage>();
            for (int k = 0; k < count; k++)
            {
                // Page k gets id "pagek", title "Page - k", a 50 by 50 grid and no gradient.
                // Backgrounds alternate through (k+1) % 2, so page0 gets the second image and
                // page1 the first.
                pages.Add(new JTestPage(string.Format("page{0}", k), string.Format("Page - {0}", k), GenerateButtons(k), 50, 50, null) { BackgroundImage = backgrounds[(k+1) % backgrounds.Length] });
                // Once page1 exists, the first button of page0 is linked to the first button of
                // page1; when count is below 2, no link is made.
                if (k == 1)
                {
                    var btn3 = pages[1].Buttons.First();
                    var btn1 = pages[0].Buttons.ElementAt(0);
                    btn1.NextButtons.Add(new ButtonLink(btn3.Id, true));
                }
            }
            return pages;
        }

        private static int _idIncrement = 1;
        private static int IdIncrement
        {
            // Returns the current value and then increments it, so the first read gives 1 and
            // every read consumes a number.
            get { return _idIncrement++; }
        }

        /// <summary>
        /// Генератор архива кнопок.
        /// </summary>
        /// <param name="page">Номер страницы.</param>
        /// <returns>Массив кнопок.</returns>
        public static IEnumerable<IButton> GenerateButtons(int page)
        {
            var buttons = new List<IButton>();
            // Buttons are 7 by 7 with figure parameter 2; top is raised before each row, so rows
            // sit at 3, 6 and so on up to 36.
            double w = 7, h = 7, p = 2;
            uint top = 0;
            // Twelve rows of three buttons gives 36 buttons per page.
            for (uint i = 0; i < 12; i++)
            {
                top += 3;
                // Column x positions are 1, (uint)(7+2+1) = 10 and (uint)((7+2+1+1)*2) = 22. The
                // first column uses the bare counter as its id and sets LoopAll, while the other
                // two prefix the counter with "but_". Every title starts with the page number.
                buttons.Add(new JTestButton(string.Format("{0}", IdIncrement), 1, top, w, h, Figures.Circle, page + "Type O Negative - The Misinterpretation Of Silence And Its Disastrous Consequences", "C:\\_obvavan\\work\\design\\all\\Exclamation_32.png", p, 0) { LoopAll = true });
                buttons.Add(new JTestButton("but_" + IdIncrement, (uint)(w + p + 1), top, w, h, Figures.Star, page + "Lost In The Echo", "../Images/guitar.png", p, 0));
                buttons.Add(new JTestButton("but_" + IdIncrement, (uint)((w + p + 1 + 1) * 2), top, w, h, Figures.Hexagon, page + "Scorpions - Still loving you", "C:\\_obvavan\\work\\design\\_icons\\zont_11.png", p, 0));
            }
            return buttons;
        }
    }
}
