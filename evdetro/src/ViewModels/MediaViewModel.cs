/*
 * Holds the bindable state for a media page: a mode string, a press-and-hold flag, a seconds
 * counter, a quality value, the current Картинка and file name, and five Картинка values built on
 * first use. Switching ДлительноеНажатие from false to true starts МодульТаймера on a thread-pool
 * thread. That loop resets Таймер and adds one each second while the flag stays true, and a
 * generation number stops superseded loops. The menu command rotates ТекущаяКартинка in place, or
 * on "ОК" sets ЕстьРезультат and pops the modal page. Only the properties with explicit setters
 * call OnPropertyChanged; Качество, ЕстьРезультат and РежимВидеоСъемки never notify.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using evdetro.Data;
using evdetro.Models;

namespace evdetro.ViewModels
{
    public class MediaViewModel : BaseViewModel
    {
        /// <summary>
        /// The getter never returns null: an unset or null value reads as an empty string, while
        /// the setter still stores null as given.
        /// </summary>
        public string Режим { get => режим ?? ""; set { режим = value;  OnPropertyChanged(nameof(Режим)); } }
        string? режим;

        public bool ДлительноеНажатие 
        { get => длительноеНажатие; 
            set
            {
                // The condition holds only when the old value is false and the new one is true, so
                // setting true twice queues one loop. Setting false starts nothing and does not
                // end a running loop at once; that loop sees the change only after its current
                // one-second sleep.
                if (длительноеНажатие != value && !длительноеНажатие)
                    Task.Run(() => МодульТаймера());
                // The field is written after the loop is queued, and the loop first reads the flag
                // only after its first one-second sleep.
                длительноеНажатие = value;
                OnPropertyChanged(nameof(ДлительноеНажатие));
            }
        }
        bool длительноеНажатие;
        /// <summary>
        /// Runs off the UI thread, so the Таймер setter and its OnPropertyChanged run on that
        /// worker thread. Example: hold for 2.5 s. Таймер goes to 0, then 1 at 1 s and 2 at 2 s.
        /// The flag is released at 2.5 s, but the loop wakes at 3 s and its generation is still
        /// current, so Таймер becomes 3. The while check then sees false and the loop ends, so the
        /// final count rounds the hold time up.
        /// </summary>
        void МодульТаймера()
        {
            // Each loop claims a new number; an older loop still asleep ends once it sees a newer one.
            int поколение = Interlocked.Increment(ref поколениеТаймера);
            // Each new hold restarts the count at 0. A loop from an earlier hold that is still
            // asleep returns on waking without touching Таймер.
            Таймер = 0;
            do
            {
                Thread.Sleep(1000);
                // Without this check, a release and re-press within the same second would leave
                // two loops incrementing Таймер, so the count would rise by two each second.
                if (поколение != Volatile.Read(ref поколениеТаймера))
                    return;
                Таймер++;
            } while (ДлительноеНажатие);
        }
        /// <summary>
        /// Written only through Interlocked.Increment and read with Volatile.Read, so the setter
        /// path and the worker loops agree on which generation is current. Wrap-around at
        /// int.MaxValue still yields a distinct value for equality comparison.
        /// </summary>
        int поколениеТаймера;
        /// <summary>
        /// Setting it raises OnPropertyChanged on every increment, so a bound view updates once per
        /// second during a hold.
        /// </summary>
        public int Таймер { get => таймер; set { таймер = value; OnPropertyChanged(nameof(Таймер)); } }
        int таймер;
        public int Качество { get; set; }
        /// <summary>
        /// Set to true only by the "ОК" menu action and never reset here. Because it raises no
        /// change notification, callers must read it after the page closes.
        /// </summary>
        public bool ЕстьРезультат { get; set; }
        public bool РежимВидеоСъемки { get; set; }


        public MediaViewModel()
        {
            // The only assignment to Качество in this class; nothing else here reads or changes
            // it.
            Качество = 600;
        }

        public Картинка ФотоЦвет
        {
            get
            {
                // Built on the first get and cached, so later gets return the same instance, and
                // anything done to it afterwards persists. ИзменитьЦвет runs once, at creation.
                if (фотоЦвет == null)
                {
                    фотоЦвет = new Картинка() { КартинкаТХТ = "iVBORw0KGgoAAAANSUhEUgAAADAAAAAwCAYAAABXAvmHAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAJcEhZcwAADsMAAA7DAcdvqGQAAAHJSURBVGhD7ZjRccIwDIahc8AgHYQO0A3oIAzAQwege8AC3QBeetcdUv3O71yaC7UkOxdy9XcnbBJJWHasyKwqlco/p2manchVxApsdnTjZs3WBUbBbhZrgV0zT2zNlJi9SI4vdwBCsQAEty/30pV6fCLexyhnBR6C0ahLz24pxlZp8StQA5ibGsAIHyIvIltsOoA+r+He9CALOTiJbOjiLtChrhm6SEN9CweaxgEeRb5wg3yL/ApQ+gfcsEDTNNTX0h+8ZlBW/Q6apaG+hjNNYINZ13KkGezO7aU0NElDfQ2hCJN23341sactzhMqoK+C+ilOVLcEPCTsCWlVmzr82ICcNBpSovgNM+kkltHu9JoTwI1tzrnglW30ZcZdjfIFpdL9C4ufqNunlhJz4w5AVjy+VT/Zerjgo+fLTM4KxM37ztZDzD5lD/WaDSXcZE9tOXvX9pKN3gaGfXIVSm9iFG0b8YkU+NZeMhFsOAHuR2gUcaqlm3npe2sh9d+SNElDfS2LrkYjw/MAahucASI4G2CFukdF+g9zHojMciLLyUL3QGqEXLjBw6CleRZBuvSnzJEsNEUAkzEWQK2F5mbxAVQqlUolg9XqB7HPttUdlWgeAAAAAElFTkSuQmCC" };
                    // The same Цвет argument, built from (255, 255, 255) and 128, is used for
                    // ФотоЦвет, КопироватьЦвет, ФотоВыборЦвет, Поворот90Цвет and Поворот270Цвет.
                    фотоЦвет.ИзменитьЦвет(new Цвет(new Цвет(255, 255, 255), 128));
                }
                return фотоЦвет;
            }
        }
        Картинка? фотоЦвет;
        public Картинка ОтменаЦвет
        {
            get
            {
                if (отменаЦвет == null)
                {
                    отменаЦвет = new Картинка() { КартинкаТХТ = "iVBORw0KGgoAAAANSUhEUgAAAEAAAABACAYAAACqaXHeAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAJcEhZcwAADsMAAA7DAcdvqGQAAAKQSURBVHhe7Zg9b9UwFIZvOrGBVDEABQYGJlhY6NodxECBjb8A/A4ozPALaCcoa0fEwlDBwA4Vnx06dqHheZNj6VJuSuwkraucR3p1fK04sd8cO/adOI7jOI7jOI7jOANQluVDyX5mx5zF3mHQ19Emxcd1TZ4MYgAD16DfoqtoMJP7oNfOMfDb6CfFR0j3LlSfM70YwKAX0CuKL9FplP3AA50NYOAPCJ/RDZR1us8iucMMfBF9oLiC9Mab3nppMUuSDGDgTwha5K6g6HSnfWAbfUTPkT6XC3ZJntDBZfQLxbCH/toH1NWNyJR1lI8Z6gx6jVKINWCar2jZmg3CgVOAhxdInQ+L3GFzBq3Sh/dokIxoNIAHLhI+obDIdaHrQngNfaFP6kuvzDSAB4VF7nJVkQ9aKHvNhqYMuGQxR5QNm32ZMNOAoihuES6g7yjH7/g80uezswmNawAmbCEtQtrX52jCKaTTZicaDQhgwjOCsmEd5WbEPFmwYeUk/muAsGy4SfEu2q4q82EJE5L/cGllQAAT1pBOe29Q22xoe92uxRSSP49RBgQwQZuii+gHip4WtK+geB5pjfmGTqBkyIJVKx4uPFjnA213m/iNdGQ+EK7R6VJb32TsVlEkZcA0vMg1grIhZlr8A/d5h85SfFHXxIMHR5MFgofr3HAH7T8ttsqAabh+pWqZgN3i6KAPc+hp1ZuaaAMEbTaq1mW5Y7EtUafHzlNgP6TxHtJnSdNCi5tIeTP3LZ602Jao3WHvBgQwQUfoc+heVREJ7bcIWl9iWbJ4/FE611kdRdRGres5f3A0Iiu2huxpPa7BpsBxwQ2wOFrcAIujxQ2wOFrcAIujZfQGOI7jOI7jOI7jjJDJ5A9U5ckPxp9KHgAAAABJRU5ErkJggg==" };
                    // The one image property recolored with Цвет(0, 0, 0) instead of the argument
                    // the other four use.
                    отменаЦвет.ИзменитьЦвет(new Цвет(0,0,0));
                }
                return отменаЦвет;
            }
        }
        Картинка? отменаЦвет;
        public Картинка КопироватьЦвет
        {
            get
            {
                if (копироватьЦвет == null)
                {
                    копироватьЦвет = new Картинка() { КартинкаТХТ = "iVBORw0KGgoAAAANSUhEUgAAAEAAAABACAYAAACqaXHeAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAJcEhZcwAADsMAAA7DAcdvqGQAAAExSURBVHhe7dtRboMwFERR6EqyhC4lXVGX1OzQfYabCKSKvlIX08wcCU0wHyYTTD5IBjMzM10j+SullPeI13mvv3Ec33j5rVYFfERc573+ooD0+3ohZckX0ERdArE9MHwopp4wlCJ/BTS5CZ7B8pP3TfAHUk1Fuaf/mvMVsJOXALnpiyVwI4/0mL/lEkipBdQJ7hg+FFNPGFrh0IShFN8DSFkugJTlAkhZLoCU5QJIWS6AlOUCSFkugJTlAkhZLoCU5QJIWS6AlOUCSFn/voBSyrVu7P6NmOC0zwYZWuFQivwS2PV4vPnj54TlJ7ucn3NbicPpX4qm1EnqCdwxfCimnjDUhL8FSFm+CZKbYtmd/jdCe+0toKuWBXgJkJviCqj/BrnMe/3FBdBjCZqZ2ZMZhk8bdMsgXM7JgQAAAABJRU5ErkJggg==" };
                    копироватьЦвет.ИзменитьЦвет(new Цвет(new Цвет(255, 255, 255), 128));
                }
                return копироватьЦвет;
            }
        }
        Картинка? копироватьЦвет;
        public Картинка ФотоВыборЦвет
        {
            get
            {
                if (фотоВыборЦвет == null)
                {
                    фотоВыборЦвет = new Картинка() { КартинкаТХТ = "iVBORw0KGgoAAAANSUhEUgAAADAAAAAwCAYAAABXAvmHAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAJcEhZcwAADsMAAA7DAcdvqGQAAARoSURBVGhD1Zk/qBRHHMffiTyjVkGxSHwoaJMulWhjF5A0IYjapNdKIj6SMo2VhWVKg6AWSjAGNEFs1UaLWIiGNMGnTwlJVJ6Cmqf5fGd/v3Pubndm17vbu/eBL7s7O3Pz+82f38zczrTB24J5tMqSVhYYfgQto7/QftSxV9MDRm1GMvQcuo7uoxg5IN6gn9FmKzo5ZAQ6gfqNLcMdcPT8yn6qXahYhqulY+SE0tQLu1C3hS1NLd/Pf6jdnqBCtXiMjE4awfvYAbX8RaRGaG8uWIXxUMka7pBPEUit/QjtteT2oFINCUdO7LJXtSiKvd1nj+1Cxep+55wlrwwwOG75E5a8MsBgjXlnIsar3qL6QOl8q4wCFLjPRYXOdzqd/SGxBpTbwmU7Sm0b/kW/8buvi8dq+D0NW82fBfLPhcQcFHLPr1tSLch/DD1AZTE/ZgndtmJZyOvRLz8SyBQPndrRhrxr0a1Qqj6fW/Ek5IvnYjp0k8FX2EYRh/wbkGJ9E05a8SzkLbVrYA4oh93OMeYW7L4HsnxttzHr0bHitjY30ZnitocL1P2n3QeoUy2veSnKbSOTj/1k61uecbLHquqBdO+F8rlgL0Vy1bQ846TKAZ+f3hPvQh2J3QlL95y322F4g16gp+gJWkLZsJnCho0kR8JkjmO1z+5RGH8PHUKfok1U/CFXrQ1foItoGG7YNYyS2AEfNsM6cBd9hq6ib9A/6nOuvyItYAfQ92gZvQ/uQG+Ipw4dA0V212j5yniItqEv0aIS+niNFCjWo8tKqKB0Dgje+ZrQu8haoofQJJa1Hx1UvkNzSKtxCu1wd6Bn4WmQlAM9E3mUf3Nowp5FX6GPlJDgIPoD/RieGhDF/4FJPCyKMI+RjMuxFX2M7oSnIRilA8u0zjOu2o3mWINm0WJ4GoLYgdA1jK30ZqmaDmVXc5UTOdRbkhwZitiB7j7Drk35AG1Dp8JTGjWWhtvu8NQAGsmjZAinAz0AO+3alHVIZX9AWnlT/IS0MmdDdgK3twDP/PCe3UZbvjL+RqvQUVR1qNGCpt/4pXgsJRVGfUPX6zwJAxulKixfFZeQzgZ7kRbHl0j8jr5FG9Fh9BxVkXLAGTxskehHt+REtjwprqFP0DoUhinXWbQJHUc5qnaj+4rXFQsu6aM8D6iF1QPq8tPoClpAdahyIHseiM/Dlb1g78fJgAOkdW2zpEDPQmbLtO9Gp+2PLLcnvVvGwbgXGv0HOi5kR2FOIL/QksnnQjYitQF2+Fa//qggs0ekRn+vjBrVX5gxHY3ZCIz2kSDed482GTA4Nn4q5mJtMNiHjThiye1CxdoT6dNSrWOqIKuiTfwZq/2Wp1KdC/QxWx+1dU7OtiB5FLrjVpcT7Y95VYr0ETv+IlnpAO/6DReTWUCp+BWSwTFdB7jKWA0RbdtldDxUhNImE2lUMSr7az33oUNOKNpMPkRihMa+HNFHbO+J2AEZ67tT9cL0xnWM02FGH7XVK/OWPAZmZv4HNnyStY7CcH8AAAAASUVORK5CYII=" };
                    фотоВыборЦвет.ИзменитьЦвет(new Цвет(new Цвет(255, 255, 255), 128));
                }
                return фотоВыборЦвет;
            }
        }
        Картинка? фотоВыборЦвет;
        public Картинка Поворот90Цвет
        {
            get
            {
                if (поворот90Цвет == null)
                {
                    поворот90Цвет = new Картинка() { КартинкаТХТ = "iVBORw0KGgoAAAANSUhEUgAAADAAAAAwCAYAAABXAvmHAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAJcEhZcwAADsMAAA7DAcdvqGQAAAKTSURBVGhD7Zg7aBRRFIZ3NdEi4CuENEG0CKKixiIRbExlJyohjYVYS7CwVNEuCKLY2AZCuiA2Ij6igm9IiKkiWEgQRCwUo6j4iK7fv54J62QyO89kFu4HH5PdOefMuXfvzt5JyeFwOByOPKlUKtvsz8aEAVzHQVxnbzUWNP4U/+ArPIAr7FRjYAPw+IU3caedLj40+0Sd+5jFC7jBwooLTQYNQGhZvcTDFlpMaPCxug1hDrWsuiylWNBYvQF4aFmdxlZLLQY09EjdRUTLahIPWfryQzMP1VlMfuMobrcyywdNJBmAx3scwLVWbunh4g/USUrGcT+usrLzlO2YCVygk8Me1HErtuMuzGIG53AYB3GmXC5X9GZqaLodj+INfIPfMU8+4ElMN/kUaEatzxnMu+lavuF5TL45JHkLTuEXXCp0Z3qGO3CNtRIPEjXrfVivcW3aNFOfUPf2NPzA13gCm62V+JDchMdxMX6ibntXUXF7sRXvYxI0cNUbwg5rIzkUWax5fbQv8By2Wfg8vHcP46Kaz3GflUkHhXoxaNl8xBFc0LgH5+IMQLOum8IZbLES6aBQB+oL6+cdnsXVFhoI5+8qOAKaIG0fNllqNlBQS0Nfylr0EQ9YSCjE1RuAZl3PDAexydKygYKafT3L+rmMKy0sFOLGqhnBaAnqgX+jhWcLhU+hf/a1L4n8KEjsnWrW/3zFa9iD2c66B4VbUM36OWIhkSC+dgBaLhN4DNdbSD5wgW7UR1yLXsf6MSH+djXz34/aRdyMmW4iA+Ei/ejnip2ODDm3UN+DLlywHc4NLnYJ/fTb6ciQsxuT7V0iEPZfsqCf72k7RoZ9+xR+tpeZEzYArfVZn2/R4XA4HA6Ho0qp9BcPbd3PNFBswwAAAABJRU5ErkJggg==" };
                    поворот90Цвет.ИзменитьЦвет(new Цвет(new Цвет(255, 255, 255), 128));
                }
                return поворот90Цвет;
            }
        }
        Картинка? поворот90Цвет;
        public Картинка Поворот270Цвет
        {
            get
            {
                if (поворот270Цвет == null)
                {
                    поворот270Цвет = new Картинка() { КартинкаТХТ = "iVBORw0KGgoAAAANSUhEUgAAADAAAAAwCAYAAABXAvmHAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAJcEhZcwAADsMAAA7DAcdvqGQAAAKSSURBVGhD7Zc9aBRBGIbvYqJFwF/EJoipBEXRQgsbrexEJaSxUOsgFpaJmE4EUWxsbexEbET8iQpqElHRYKEiIiEgwYBiIir+n89rvpXLZO+ytzt7bmAeeNjb22+++YaZ3Z0tBQKBQCCQF5VKZZ39nF9Q+FI8jpftr/kBBbfgLnyNv3HYLhUfit2IV/EHRhR/ABS5HE/ipCp2GLKwYkKBe/ElarnEUcwBUNgm1HL5qSrrMGhNigEFrcA+jFsucRRnABSzBx9jreUSxz1r/v+giPV4AX+poga5a2maD50vwUP4TpWkpPkDoNOFuBMfqoKM3LG0uVG2owrX707sxQPYilmZwqc4gS/wFT4ol8s6+kPF4xF8j3nyFd/gFdyPq6yEbJBIm68T+AWbhQYzirrP2qyU9JBkMW7A+5jmiZOWTziCa62UbJCoDQ/jGH7DLOidMYWa2epNXhwaSBdmnw1Bog48h3qMNvLyquY26u29DXvwIirfd6yF4nw8QKYh2XZ8gmmW1S1L8w/+W4n9+Bxr5eyxcD+QsB2Pom66RmZj1gAiuKaBnMcPCnTQctphof4g6RrUtkIdJOGmNY2F64vwGL5VsINu7A4L9QdJW3E3DuFcs1F3ABHE6VHqLifd9P0W4h+Sr0Z9uMctgYgBC68LcQvwzN8WM9G3tf9ZiCC5ZmMrXsLP6HLDQueEWH2auvsvzYK2NvlCJ8vwID7C6mWVeACC+H3TzWagQbVbSH7QifZTnXgK9fIS1+1yIojXS9RdkjrfYiH5Q2fajuubeQCv2d+Joc1ZdOm2y82DTrW32myniVGxqtjhtF2eRYsdvcOe/yOO2GkjPLNjNTWfRLkNIAPjOOnoZ4MXCAQCgUDAK6XSH+7c38+yB7leAAAAAElFTkSuQmCC" };
                    поворот270Цвет.ИзменитьЦвет(new Цвет(new Цвет(255, 255, 255), 128));
                }
                return поворот270Цвет;
            }
        }
        Картинка? поворот270Цвет;

        public Картинка? ТекущаяКартинка 
        {
            get => текущаяКартинка; 
            // The setter notifies only when the reference is replaced. Rotations change the object
            // in place, so the menu handler raises the notification itself.
            set { текущаяКартинка = value; OnPropertyChanged(nameof(ТекущаяКартинка)); } 
        }
        Картинка? текущаяКартинка;
        public string? ТекущийФайл { get => текущийФайл; set { текущийФайл = value; OnPropertyChanged(nameof(ТекущийФайл)); } }
        string? текущийФайл;

        #region Команды Меню
        /// <summary>
        /// Created on first access and then reused, so every binding gets the same Command
        /// instance.
        /// </summary>
        public ICommand OnМеню => onМеню ?? (onМеню = new Command(НажатиеМеню));
        Command? onМеню;

        /// <summary>
        /// The parameter is compared as a string. Any other string, a non-string or null matches no
        /// branch and does nothing.
        /// </summary>
        void НажатиеМеню(object параметр)
        {
            if (параметр as string == "Повернуть270")
            {
                // "Повернуть270" passes true to Повернуть90, and "Повернуть90" passes false. What
                // the flag selects is decided inside Картинка.
                ТекущаяКартинка.Повернуть90(true);
                // Needed because Повернуть90 alters the existing object and the ТекущаяКартинка
                // setter is never called, so bound views would otherwise keep the old image.
                OnPropertyChanged(nameof(ТекущаяКартинка));
            }
            else if (параметр as string == "Повернуть90")
            {
                ТекущаяКартинка.Повернуть90(false);
                OnPropertyChanged(nameof(ТекущаяКартинка));
            }
            else if(параметр as string == "ОК")
            {
                // Set before the page is popped, so code that checks it once the modal page is
                // gone sees true.
                ЕстьРезультат = true;
                Navigation.PopModalAsync();
            }
        }
        #endregion
    }
}
