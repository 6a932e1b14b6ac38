/*
 * Gives the shared employee record a fixed Группа tile style, and routes Save and Delete to a new
 * СотрудникиWEB instance, passing this object.
 */
namespace evdetro.Data
{
    public class Сотрудники : KlientDB.Сотрудники
    {
        public Models.СтильПлитка СтильПлитки
        {
            get
            {
                return Models.Стиль.СтильСервиса.Группа;
            }
        }

        public Сотрудники()
        { }

        public Сотрудники(string данные):base(данные)
        { 
        }

        public void Save() {

            new Models.СотрудникиWEB().Save(this);
        }
        public void Delete()
        {

            new Models.СотрудникиWEB().Удалить(this);
        }

    }
}
