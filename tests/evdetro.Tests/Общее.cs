using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace evdetro.Tests
{
    /// <summary>
    /// What the test classes on the office's base share: the base's id and the app's navigation.
    /// </summary>
    static class Общее
    {
        public const string База = "5f0c7d3e-8a41-4c2b-9e15-2d6a7b9c0e11";

        public static INavigation Навигация => Application.Current.MainPage.Navigation;

        /// <summary>A blank 80×60 JPEG, as a camera or a picked file gives.</summary>
        public static byte[] Снимок()
        {
            using (var b = new SkiaSharp.SKBitmap(80, 60))
            using (var d = b.Encode(SkiaSharp.SKEncodedImageFormat.Jpeg, 90)) return d.ToArray();
        }

        /// <summary>
        /// «Фото, Видео» on the command that asks for a picture: the camera page's photo, taken.
        /// </summary>
        public static Data.Картинка Сфотографировать(System.Windows.Input.ICommand меню, string параметр)
        {
            Диалоги.Выбрать("Фото, Видео");
            меню.Execute(параметр);
            Page Верх() => Навигация.ModalStack.LastOrDefault() ?? Навигация.NavigationStack.Last();
            Ожидание.Ждать(() => Верх() is Views.MediaPage);
            var камера = (ViewModels.MediaViewModel)Верх().BindingContext;
            камера.ТекущаяКартинка = Data.Картинка.ПолучитьКартинку(Снимок(), 80);
            камера.OnМеню.Execute("ОК");
            return камера.ТекущаяКартинка;
        }
    }

    /// <summary>Waits on the test's thread, polling every 50 ms up to 10 s.</summary>
    static class Ожидание
    {
        /// <summary>
        /// The condition as it stands now; a list that the app's background refresh is rebuilding
        /// while it is read counts as not yet.
        /// </summary>
        public static bool Верно(Func<bool> условие)
        {
            try { return условие(); }
            catch (InvalidOperationException) { return false; }
        }

        public static void Ждать(Func<bool> условие)
        {
            for (int i = 0; i < 200; i++, Thread.Sleep(50))
                if (Верно(условие))
                    return;
            Assert.Fail("не дождались");
        }
    }

    /// <summary>Waits without holding the test's thread, polling every 50 ms up to 10 s.</summary>
    static class ОжиданиеАсинхронное
    {
        public static async Task Ждать(Func<bool> условие)
        {
            for (int i = 0; i < 200; i++, await Task.Delay(50))
                if (Ожидание.Верно(условие))
                    return;
            Assert.Fail("не дождались");
        }
    }

    /// <summary>
    /// What the platform does with a page's question: shows it and gives the user's answer.
    /// </summary>
    static class Диалоги
    {
        static readonly object подписчик = new object();

        public static readonly List<string> Сообщения = new List<string>();

        /// <summary>Answers each DisplayAlert with the given answer and keeps its message.</summary>
        public static void Отвечать(bool ответ)
        {
            lock (Сообщения) Сообщения.Clear();
            MessagingCenter.Unsubscribe<Page, AlertArguments>(подписчик, Page.AlertSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(подписчик, Page.AlertSignalName, (p, a) =>
            {
                lock (Сообщения) Сообщения.Add(a.Message);
                a.SetResult(ответ);
            });
            Application.Current.MainPage.IsPlatformEnabled = true;
        }

        /// <summary>Questions after this wait for their answer again.</summary>
        public static void Перестать()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(подписчик, Page.AlertSignalName);
            Application.Current.MainPage.IsPlatformEnabled = false;
        }

        /// <summary>
        /// Answers the next action sheet a page shows with the given button, as the phone's dialog
        /// does (the page on show sends its dialogs once the platform has taken it).
        /// </summary>
        public static void Выбрать(string кнопка)
        {
            Application.Current.MainPage.IsPlatformEnabled = true;
            var подписчик = new object();
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(подписчик, Page.ActionSheetSignalName, (p, a) =>
            {
                MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(подписчик, Page.ActionSheetSignalName);
                a.SetResult(кнопка);
            });
        }
    }

    /// <summary>
    /// Members of a page's view model that the app keeps internal, reached by name as the page's bindings reach them.
    /// </summary>
    static class Члены
    {
        public static T Свойство<T>(object vm, string имя) => (T)Член(vm, имя).GetValue(vm);

        public static void Установить(object vm, string имя, object значение) => Член(vm, имя).SetValue(vm, значение);

        static PropertyInfo Член(object vm, string имя) =>
            vm.GetType().GetProperty(имя, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) ?? vm.GetType().GetProperty(имя);

        public static void Нажать(object vm, string параметр) => Свойство<System.Windows.Input.ICommand>(vm, "OnМеню").Execute(параметр);
    }
}
