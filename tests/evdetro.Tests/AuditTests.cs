/*
 * Saves two unsent orders, each with one line item, to the local SQLite stores, then runs the
 * order journal's send command and waits until both are flagged as sent locally. It then checks
 * that the server base holds exactly one customer order per id containing the item, and that each
 * local order got a non-empty number. The constructor connects the base before each test body
 * runs.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using evdetro.SaleModul.View;
using evdetro.SaleModul.ViewModel;
using SaleDB.API;
using Xunit;
using static evdetro.Tests.Общее;
using Заявки = evdetro.SaleModul.Data.Заявки;
using ЗаявкиТовары = evdetro.SaleModul.Data.ЗаявкиТовары;

namespace evdetro.Tests
{
    /// <summary>
    /// Rules mended by the audit of gaps that compile.
    /// </summary>
    [Collection("Приложение")]
    public class AuditTests : IClassFixture<СерверыFixture>
    {
        readonly СерверыFixture f;

        public AuditTests(ПриложениеFixture приложение, СерверыFixture f)
        {
            this.f = f;
            f.ПодключитьБазу();
        }

        /// <summary>
        /// The journal's "send all" sends each unsent order as the order's own send does: the server
        /// keeps it and its reply becomes the order's number.
        /// </summary>
        [Fact]
        public async Task ЖурналОтправляетВсеНеотправленныеЗаявки()
        {
            var заявки = new ЗаявкиSQLLite<Заявки, ЗаявкиТовары>();
            // Fresh Guid ids keep these orders apart from rows already in the shared local store.
            var ids = new[] { Guid.NewGuid().ToString(), Guid.NewGuid().ToString() };
            foreach (var id in ids)
            {
                new ЗаявкиТоварыSQLLite<ЗаявкиТовары>().SaveItem(new ЗаявкиТовары { Id = Guid.NewGuid().ToString(), IdДокумента = id, Номенклатура = "p1", Количество = 2, Цена = 80, Сумма = 160 });
                заявки.SaveItem(new Заявки { Id = id, Дата = DateTime.Now, КонтрагентИД = "k1" });
            }

            ((ЖурналЗаявокViewModel)new ЖурналЗаявокPage(0, null).BindingContext).OnClicОтправить.Execute(null);
            // Rereads the store on each call, so the wait sees the sent flag once the send updates
            // it.
            Заявки Прочитать(string id) => заявки.GetItems().Single(з => з.Id == id);
            await ОжиданиеАсинхронное.Ждать(() => ids.All(id => Прочитать(id).Oтправлен));

            foreach (var id in ids)
            {
                // Single fails on zero or on two matches, so a duplicated send also fails the
                // test.
                var наСервере = Assert.Single(f.Сервер.Найти("ЗаявкаПокупателя", База), з => з["Id"] == id);
                Assert.Contains("p1", наСервере["Состав"]);
                Assert.False(string.IsNullOrEmpty(Прочитать(id).Номер));
            }
        }
    }
}
