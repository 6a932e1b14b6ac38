using System.Linq;
using evdetro.Droid;
using evdetro.ViewModels;
using evdetro.Views;
using Xamarin.Forms;
using Xunit;

namespace evdetro.Tests
{
    [Collection("Приложение")]
    public class ЗапускTests
    {
        readonly ПриложениеFixture f;
        public ЗапускTests(ПриложениеFixture f) { this.f = f; }

        /// <summary>
        /// MainActivity.OnCreate starts the app: AppShell shows StartPage, which for a new user (no saved
        /// connections) shows the welcome with the connection choices; SS is what the shared code gets as ISS.
        /// </summary>
        [Fact]
        public void НовыйПользовательВидитПриветствие()
        {
            var страница = Assert.IsType<StartPage>(f.Страница);
            Assert.Equal("Страница1", ((StartViewModel)страница.BindingContext).ТекущаяСтраница);
            var тексты = Пример.Тексты(страница).ToList();
            Assert.Contains("Добро пожаловать!!!", тексты);
            Assert.Contains("По Коду", тексты);
            Assert.Same(MainActivity.SSService, DependencyService.Get<ISS>());
        }
    }
}
