/*
 * Models a gradient made of a left and a right Цвет plus a kind string, and turns it into a
 * Xamarin.Forms GradientBrush. The Значение getter builds a brush lazily, choosing start and end
 * points, a radial centre and the stop layout by exact comparison of the kind string. It keeps
 * that brush in a private field until one of the mutating methods clears it. ПолучитьТХТ and
 * ЗагрузитьTXT convert to and from a "#g#"-separated text form that ToString and CompareTo also
 * reuse. The static palette methods build hue, saturation and value strips that depend on no
 * instance.
 */
using System;
using Xamarin.Forms;
using System.ComponentModel;

namespace evdetro.Models
{
    /// <summary>
    /// Raises PropertyChanged only from the Лево, Право and ВидГрадиента setters. In-place edits
    /// made through the methods below, such as Инвертировать or УстановитьМоно, change the colours
    /// without raising any notification.
    /// </summary>
    public class Градиент : INotifyPropertyChanged,IComparable<Градиент>
    {

        private Цвет лево;//Левый цвет в градиенте
        /// <summary>
        /// Replacing the colour object raises "Лево" but leaves the cached brush alone. A brush
        /// already built from the old object is still returned by Значение until a method that
        /// nulls the cache runs. The same holds for editing the Цвет in place from outside this
        /// class.
        /// </summary>
        public Цвет Лево
        { 
            get
            {
                return лево;
            }
            set
            {
                this.лево = value;
                OnPropertyChanged("Лево");
            }

        }

        private Цвет право;//Правый цвет в градиенте
        /// <summary>
        /// Behaves like Лево: the setter notifies with "Право" and does not touch the cached brush.
        /// </summary>
        public Цвет Право 
        {
            get
            {
                return право;
            }
            set
            {
                this.право = value;
                OnPropertyChanged("Право");
            }

        }
        private String видГрадиента;//вид цветового градиента

        /// <summary>
        /// Null until a kind is assigned, because the constructor leaves it unset. With a null kind
        /// Значение matches no branch and returns null.
        /// </summary>
        public String ВидГрадиента 
        {
            get
            {
                return this.видГрадиента;
            }
            set
            {
                // Assigning the kind directly resets значение as well. Заполнить,
                // ЗагрузитьTXT and the preset methods clear the cache before they change state.
                значение = null;
                this.видГрадиента = value;
                OnPropertyChanged("ВидГрадиента");
            }

        }

       /// <summary>
       /// Swaps the colour contents through a temporary copy, so Лево and Право keep their object
       /// identities. Anything holding those Цвет instances sees the swapped values, and no
       /// PropertyChanged is raised.
       /// </summary>
       public void Инвертировать()
       {
            значение = null;
            // The temporary copy is needed because Лево is overwritten before its old value is
            // written into Право.
            Цвет t = new Цвет();
            t.Заполнить(this.Лево);
            this.Лево.Заполнить(this.Право);
            this.Право.Заполнить(t);
       }

        /// <summary>
        /// Gives the same text that ЗагрузитьTXT accepts, so printing a gradient also serialises
        /// it.
        /// </summary>
        public override string ToString()
        {
            return ПолучитьТХТ();
        }

        /// <summary>
        /// Orders gradients by String.Compare on their text forms, which is culture-sensitive and
        /// compares the left colour's text first. Passing a null item throws when item.ПолучитьТХТ
        /// is called.
        /// </summary>
        public Int32 CompareTo(Градиент item)
        {

            return String.Compare(ПолучитьТХТ(), item.ПолучитьТХТ());
        }

        /// <summary>
        /// Builds a horizontal rainbow strip, running from offset 0 to offset 1 along the x axis. A
        /// new brush is built on every call and nothing is cached.
        /// </summary>
        public static GradientBrush ПолучитьПалитру()
        {

            LinearGradientBrush значение = new LinearGradientBrush();
            значение.EndPoint = new Point(1, 0);
            // The bound is inclusive, so the strip gets 361 stops with hue 0 through 360 at full
            // saturation and value. For example, t = 180 gives hue 180 at offset 180/360 = 0.5,
            // the middle of the strip.
            for (int t = 0; t <= 360; t++)
            {
                GradientStop rs = new GradientStop();
                Цвет k = new Цвет();
                k.УстановитьHSV(t, 100, 100);
                rs.Color = k.Значение;
                // The float divisor keeps the offset fractional. Integer division would put every
                // stop except the last at offset 0.
                rs.Offset = t / 360.0f;
                значение.GradientStops.Add(rs);
            }

            return значение;
        }

        /// <summary>
        /// Builds a horizontal strip for a fixed hue H and value V, with saturation rising from 0
        /// at the left edge to 100 at the right.
        /// </summary>
        public static GradientBrush ПолучитьПалитруS(Int32 H,Int32 V)
        {

            LinearGradientBrush значение = new LinearGradientBrush();
            значение.EndPoint = new Point(1, 0);
            // Stepping by 4 from 0 through 100 gives 26 stops. For example, t = 48 sets saturation
            // 48 at offset 0.48, and the final t = 100 lands exactly on offset 1.
            for (int t = 0; t <= 100; t+=4)
            {
                GradientStop rs = new GradientStop();
                Цвет k = new Цвет();
                k.УстановитьHSV(H, t, V);
                rs.Color = k.Значение;
                rs.Offset = t / 100.0f;
                значение.GradientStops.Add(rs);
            }

            return значение;
        }

        /// <summary>
        /// Mirrors ПолучитьПалитруS with the hue H and saturation S fixed. The value steps 0, 4, …,
        /// 100 across 26 stops from left to right.
        /// </summary>
        public static GradientBrush ПолучитьПалитруV(Int32 H, Int32 S)
        {

            LinearGradientBrush значение = new LinearGradientBrush();
            значение.EndPoint = new Point(1, 0);
            for (int t = 0; t <= 100; t += 4)
            {
                GradientStop rs = new GradientStop();
                Цвет k = new Цвет();
                // Only the third HSV argument varies, so the strip darkens toward the left where
                // the value is 0.
                k.УстановитьHSV(H,S, t);
                rs.Color = k.Значение;
                rs.Offset = t / 100.0f;
                значение.GradientStops.Add(rs);
            }

            return значение;
        }

        /// <summary>
        /// Returns a new gradient with fixed dark-blue-to-pale-blue colours and the requested kind.
        /// The kind is passed through without checking it against ВидыГрадиентов.
        /// </summary>
        public static Градиент ПолучитьПример(String вид)
        {
            Градиент s = new Градиент();
            s.Лево = new Цвет();
            s.Лево.Установить(0, 0, 128);
            s.Право = new Цвет();
            s.Право.Установить(196, 196, 255);
            s.ВидГрадиента = вид;

            return s;
        }

        /// <summary>
        /// Builds a fresh horizontal preview on each get, never stored in the cache field. Its
        /// ignores the kind and puts Право at offset 0 and Лево at offset 1. That is the reverse of
        /// the Горизонт brush from Значение.
        /// </summary>
        public GradientBrush Пример
        {
            get
            {
                LinearGradientBrush значение = new LinearGradientBrush();
                значение.EndPoint = new Point(1, 0);
               

                    // Stop objects are created first and added afterwards, so the collection order
                    // is Право then Лево, matching the offsets 0 and 1.
                    GradientStop t = new GradientStop();
                    t.Color = this.Право.Значение; 
                    t.Offset = 0;
                                        
                    GradientStop s = new GradientStop();
                    s.Color = this.Лево.Значение; ;
                    s.Offset = 1;                

                значение.GradientStops.Add(t);
                значение.GradientStops.Add(s);
                
                  

                return значение;
            }
        }

        /// <summary>
        /// Cache for the brush built by Значение. Null means it must be rebuilt, and every mutating
        /// method and the ВидГрадиента setter reset it to null.
        /// </summary>
        private GradientBrush значение=null;



        /// <summary>
        /// Returns one shared brush instance per cache lifetime, so each caller that reads it
        /// before a reset gets the same object. The kind must equal one of the strings in
        /// ВидыГрадиентов exactly, including case and spacing, or no brush is produced.
        /// </summary>
        public GradientBrush Значение
        {
            get
            {
                // Only an empty cache is rebuilt. After that, colour changes that bypass the
                // cache-clearing methods do not show up in the returned brush.
                if (значение == null)
                {
                    // For the linear kinds, StartPoint and EndPoint are relative to the painted
                    // area, with (0,0) as the top-left corner and (1,1) as the bottom-right. Kinds
                    // that set only EndPoint rely on the default StartPoint of (0,0).
                    if (ВидГрадиента == "Вертикаль")
                    {
                        LinearGradientBrush ss = new LinearGradientBrush();
                        // Runs from the top (0,0) to the bottom (0,1), with Лево at the top edge
                        // and Право at the bottom.
                        ss.EndPoint = new Point(0, 1);
                        GradientStop t = new GradientStop();
                        t.Color = this.Лево.Значение;
                        t.Offset = 0;
                        GradientStop t1 = new GradientStop();
                        t1.Color = this.Право.Значение;
                        t1.Offset = 1;
                        ss.GradientStops.Add(t);
                        ss.GradientStops.Add(t1);
                        значение = ss;
                        return ss;
                    }

                    // Same two stops as Вертикаль, with EndPoint (1,0) turning the axis
                    // horizontal: Лево on the left edge, Право on the right.
                    if (ВидГрадиента == "Горизонт")
                    {
                        LinearGradientBrush ss = new LinearGradientBrush();
                        ss.EndPoint = new Point(1, 0);
                        GradientStop t = new GradientStop();
                        t.Color = this.Лево.Значение;
                        t.Offset = 0;
                        GradientStop t1 = new GradientStop();
                        t1.Color = this.Право.Значение;
                        t1.Offset = 1;
                        ss.GradientStops.Add(t);
                        ss.GradientStops.Add(t1);
                        значение = ss;
                        return ss;
                    }

                    // Diagonal from the top-left corner to the bottom-right corner, Лево to Право.
                    if (ВидГрадиента == "Лево Верх к Право Низ")
                    {
                        LinearGradientBrush ss = new LinearGradientBrush();
                        ss.EndPoint = new Point(1, 1);
                        GradientStop t = new GradientStop();
                        t.Color = this.Лево.Значение;
                        t.Offset = 0;
                        GradientStop t1 = new GradientStop();
                        t1.Color = this.Право.Значение;
                        t1.Offset = 1;
                        ss.GradientStops.Add(t);
                        ss.GradientStops.Add(t1);
                        значение = ss;
                        return ss;
                    }

                    // The explicit StartPoint moves the origin to the bottom-left corner. The
                    // colour runs diagonally up to the top-right corner, Лево to Право.
                    if (ВидГрадиента == "Лево Низ к Право Верх")
                    {
                        LinearGradientBrush ss = new LinearGradientBrush();
                        ss.StartPoint = new Point(0, 1);
                        ss.EndPoint = new Point(1, 0);

                        GradientStop t = new GradientStop();
                        t.Color = this.Лево.Значение;
                        t.Offset = 0;
                        GradientStop t1 = new GradientStop();
                        t1.Color = this.Право.Значение;
                        t1.Offset = 1;
                        ss.GradientStops.Add(t);
                        ss.GradientStops.Add(t1);
                        значение = ss;
                        return ss;
                    }

                    // Three stops with Лево at both ends and Право at 0.5 make a symmetric band,
                    // peaking at the vertical middle. The Горизон Центр branch below repeats this
                    // layout along the horizontal axis.
                    if (ВидГрадиента == "Вертикаль Центр")
                    {
                        LinearGradientBrush ss = new LinearGradientBrush();
                        ss.EndPoint = new Point(0, 1);
                        GradientStop t = new GradientStop();
                        t.Color = this.Лево.Значение;
                        t.Offset = 0;
                        GradientStop t1 = new GradientStop();
                        t1.Color = this.Право.Значение;
                        // The centre offset of 0.5 means each half blends over exactly half of the
                        // height.
                        t1.Offset = 0.5F;
                        GradientStop t2 = new GradientStop();
                        t2.Color = this.Лево.Значение;
                        t2.Offset = 1;
                        ss.GradientStops.Add(t);
                        ss.GradientStops.Add(t1);
                        ss.GradientStops.Add(t2);
                        значение = ss;
                        return ss;
                    }
                    if (ВидГрадиента == "Горизон Центр")
                    {
                        LinearGradientBrush ss = new LinearGradientBrush();
                        ss.EndPoint = new Point(1, 0);
                        GradientStop t = new GradientStop();
                        t.Color = this.Лево.Значение;
                        t.Offset = 0;
                        GradientStop t1 = new GradientStop();
                        t1.Color = this.Право.Значение;
                        t1.Offset = 0.5F;
                        GradientStop t2 = new GradientStop();
                        t2.Color = this.Лево.Значение;
                        t2.Offset = 1;
                        ss.GradientStops.Add(t);
                        ss.GradientStops.Add(t1);
                        ss.GradientStops.Add(t2);
                        значение = ss;
                        return ss;
                    }
                    // Uses the brush's default centre and radius. Inside 0.1 of the radius the
                    // fill is solid Лево, it blends to Право by 0.5, and past the last stop it
                    // stays Право.
                    if (ВидГрадиента == "Радиальный")
                    {
                        RadialGradientBrush ss = new RadialGradientBrush();

                        GradientStop t = new GradientStop();
                        t.Color = this.Лево.Значение;
                        // Starting the first stop at 0.1 rather than 0 leaves a small solid core
                        // of the left colour.
                        t.Offset = 0.1f;
                        GradientStop t1 = new GradientStop();
                        t1.Color = this.Право.Значение;
                        t1.Offset = 0.5F;
                        ss.GradientStops.Add(t);
                        ss.GradientStops.Add(t1);
                        значение = ss;
                        return ss;
                    }

                    // Both stops use Лево, so Право has no effect and the fill is a flat colour.
                    // The preset methods all select this kind.
                    if (ВидГрадиента == "Моно")
                    {
                        LinearGradientBrush ss = new LinearGradientBrush();
                        ss.EndPoint = new Point(0, 1);
                        GradientStop t = new GradientStop();
                        t.Color = this.Лево.Значение;
                        t.Offset = 0;
                        GradientStop t1 = new GradientStop();
                        t1.Color = this.Лево.Значение; 
                        t1.Offset = 1;
                        ss.GradientStops.Add(t);
                        ss.GradientStops.Add(t1);
                        значение = ss;
                        return ss;
                    }

                    // Top to bottom: Право at the top edge blends into Лево by the middle, and the
                    // lower half is solid Лево. The colour order is the reverse of Половина Верх.
                    if (ВидГрадиента == "Половина Низ")
                    {
                        LinearGradientBrush ss = new LinearGradientBrush();
                        ss.EndPoint = new Point(0, 1);
                        GradientStop t = new GradientStop();
                        t.Color = this.Право.Значение;
                        t.Offset = 0;
                        GradientStop t1 = new GradientStop();
                        t1.Color = this.Лево.Значение;
                        t1.Offset = 0.5f;
                        GradientStop t2 = new GradientStop();
                        t2.Color = this.Лево.Значение;
                        t2.Offset = 1;
                        ss.GradientStops.Add(t);
                        ss.GradientStops.Add(t1);
                        ss.GradientStops.Add(t2);
                        значение = ss;
                        return ss;
                    }

                    // Diagonal toward the bottom-right corner: solid Лево over the first half,
                    // then blending to Право at the corner.
                    if (ВидГрадиента == "Половина Низ Право")
                    {
                        LinearGradientBrush ss = new LinearGradientBrush();
                        ss.EndPoint = new Point(1, 1);
                        GradientStop t = new GradientStop();
                        t.Color = this.Лево.Значение;
                        t.Offset = 0;
                        GradientStop t1 = new GradientStop();
                        t1.Color = this.Лево.Значение;
                        t1.Offset = 0.5f;
                        GradientStop t2 = new GradientStop();
                        t2.Color = this.Право.Значение;
                        t2.Offset = 1;
                        ss.GradientStops.Add(t);
                        ss.GradientStops.Add(t1);
                        ss.GradientStops.Add(t2);
                        значение = ss;
                        return ss;
                    }

                    // Starts at the top-right corner (1,0) and ends at the bottom-left (0,1). It
                    // is solid Лево over the first half, then blends into Право at the bottom-left
                    // corner.
                    if (ВидГрадиента == "Половина Низ Лево")
                    {
                        LinearGradientBrush ss = new LinearGradientBrush();
                        ss.StartPoint = new Point(1, 0);
                        ss.EndPoint = new Point(0, 1);
                        GradientStop t = new GradientStop();
                        t.Color = this.Лево.Значение;
                        t.Offset = 0;
                        GradientStop t1 = new GradientStop();
                        t1.Color = this.Лево.Значение;
                        t1.Offset = 0.5f;
                        GradientStop t2 = new GradientStop();
                        t2.Color = this.Право.Значение;
                        t2.Offset = 1;
                        ss.GradientStops.Add(t);
                        ss.GradientStops.Add(t1);
                        ss.GradientStops.Add(t2);
                        значение = ss;
                        return ss;
                    }

                    // Top half solid Лево from offset 0 to 0.5, then a blend to Право at the
                    // bottom edge.
                    if (ВидГрадиента == "Половина Верх")
                    {
                        LinearGradientBrush ss = new LinearGradientBrush();
                        ss.EndPoint = new Point(0, 1);
                        GradientStop t = new GradientStop();
                        t.Color = this.Лево.Значение;
                        t.Offset = 0;
                        GradientStop t1 = new GradientStop();
                        t1.Color = this.Лево.Значение;
                        t1.Offset = 0.5f;
                        GradientStop t2 = new GradientStop();
                        t2.Color = this.Право.Значение;
                        t2.Offset = 1;
                        ss.GradientStops.Add(t);
                        ss.GradientStops.Add(t1);
                        ss.GradientStops.Add(t2);
                        значение = ss;
                        return ss;
                    }

                    // Runs from the bottom-right corner (1,1) back to the top-left (0,0). Лево
                    // holds for the first half and Право is reached at the top-left corner.
                    if (ВидГрадиента == "Половина Верх Лево")
                    {
                        LinearGradientBrush ss = new LinearGradientBrush();
                        ss.StartPoint = new Point(1, 1 );
                        ss.EndPoint = new Point(0, 0);
                        GradientStop t = new GradientStop();
                        t.Color = this.Лево.Значение;
                        t.Offset = 0;
                        GradientStop t1 = new GradientStop();
                        t1.Color = this.Лево.Значение;
                        t1.Offset = 0.5f;
                        GradientStop t2 = new GradientStop();
                        t2.Color = this.Право.Значение;
                        t2.Offset = 1;
                        ss.GradientStops.Add(t);
                        ss.GradientStops.Add(t1);
                        ss.GradientStops.Add(t2);
                        значение = ss;
                        return ss;
                    }

                    // Same axis as Лево Низ к Право Верх, from bottom-left to top-right, but Лево
                    // is held solid until the midpoint before blending to Право.
                    if (ВидГрадиента == "Половина Верх Право")
                    {
                        LinearGradientBrush ss = new LinearGradientBrush();
                        ss.StartPoint = new Point(0, 1);
                        ss.EndPoint = new Point(1, 0);
                        GradientStop t = new GradientStop();
                        t.Color = this.Лево.Значение;
                        t.Offset = 0;
                        GradientStop t1 = new GradientStop();
                        t1.Color = this.Лево.Значение;
                        t1.Offset = 0.5f;
                        GradientStop t2 = new GradientStop();
                        t2.Color = this.Право.Значение;
                        t2.Offset = 1;
                        ss.GradientStops.Add(t);
                        ss.GradientStops.Add(t1);
                        ss.GradientStops.Add(t2);
                        значение = ss;
                        return ss;
                    }

                    // Each corner radial places the centre on one corner of the area, so only the
                    // quarter of the circle inside the bounds is visible. The four corner branches
                    // differ only in Center.
                    if (ВидГрадиента == "Радиальный Низ Лево")
                    {
                        RadialGradientBrush ss = new RadialGradientBrush();
                        ss.Center = new Point(0, 1);
                        GradientStop t = new GradientStop();
                        // The corner radials put Право in the core and Лево at the full radius,
                        // the reverse of the plain Радиальный kind.
                        t.Color = this.Право.Значение;
                        t.Offset = 0.1f;
                        GradientStop t1 = new GradientStop();
                        t1.Color = this.Лево.Значение;
                        t1.Offset = 1;
                        ss.GradientStops.Add(t);
                        ss.GradientStops.Add(t1);
                        значение = ss;
                        return ss;
                    }

                    if (ВидГрадиента == "Радиальный Верх Лево")
                    {
                        RadialGradientBrush ss = new RadialGradientBrush();
                        ss.Center = new Point(0, 0);
                        GradientStop t = new GradientStop();
                        t.Color = this.Право.Значение;
                        t.Offset = 0.1f;
                        GradientStop t1 = new GradientStop();
                        t1.Color = this.Лево.Значение;
                        t1.Offset = 1;
                        ss.GradientStops.Add(t);
                        ss.GradientStops.Add(t1);
                        значение = ss;
                        return ss;
                    }


                    if (ВидГрадиента == "Радиальный Верх Право")
                    {
                        RadialGradientBrush ss = new RadialGradientBrush();
                        ss.Center = new Point(1, 0);
                        GradientStop t = new GradientStop();
                        t.Color = this.Право.Значение;
                        t.Offset = 0.1f;
                        GradientStop t1 = new GradientStop();
                        t1.Color = this.Лево.Значение;
                        t1.Offset = 1;
                        ss.GradientStops.Add(t);
                        ss.GradientStops.Add(t1);
                        значение = ss;
                        return ss;
                    }


                    if (ВидГрадиента == "Радиальный Низ Право")
                    {
                        RadialGradientBrush ss = new RadialGradientBrush();
                        ss.Center = new Point(1, 1);
                        GradientStop t = new GradientStop();
                        t.Color = this.Право.Значение;
                        t.Offset = 0.1f;
                        GradientStop t1 = new GradientStop();
                        t1.Color = this.Лево.Значение;
                        t1.Offset = 1;
                        ss.GradientStops.Add(t);
                        ss.GradientStops.Add(t1);
                        значение = ss;
                        return ss;
                    }

                    // Diagonal from the bottom-left to the top-right, with Лево at both corners
                    // and Право peaking on the middle of the diagonal.
                    if (ВидГрадиента == "Верх Право Низ Лево")
                    {
                        LinearGradientBrush ss = new LinearGradientBrush();
                        ss.StartPoint = new Point(0, 1);
                        ss.EndPoint = new Point(1, 0);
                        GradientStop t = new GradientStop();
                        t.Color = this.Лево.Значение;
                        t.Offset = 0;
                        GradientStop t1 = new GradientStop();
                        t1.Color = this.Право.Значение;
                        t1.Offset = 0.5f;
                        GradientStop t2 = new GradientStop();
                        t2.Color = this.Лево.Значение;
                        t2.Offset = 1;
                        ss.GradientStops.Add(t);
                        ss.GradientStops.Add(t1);
                        ss.GradientStops.Add(t2);
                        значение = ss;
                        return ss;
                    }

                    if (ВидГрадиента == "Верх Лево Низ Право")
                    {
                        LinearGradientBrush ss = new LinearGradientBrush();
                        ss.StartPoint = new Point(0, 0);
                        ss.EndPoint = new Point(1, 1);
                        GradientStop t = new GradientStop();
                        t.Color = this.Лево.Значение;
                        t.Offset = 0;
                        GradientStop t1 = new GradientStop();
                        t1.Color = this.Право.Значение;
                        t1.Offset = 0.5f;
                        GradientStop t2 = new GradientStop();
                        t2.Color = this.Лево.Значение;
                        t2.Offset = 1;
                        ss.GradientStops.Add(t);
                        ss.GradientStops.Add(t1);
                        ss.GradientStops.Add(t2);
                        значение = ss;
                        return ss;
                    }

                    // Like Вертикаль Центр, but the two stops at 0.4 and 0.6 hold a solid band of
                    // Право across the middle fifth. The Горизон Центр 2 branch repeats this
                    // layout horizontally.
                    if (ВидГрадиента == "Вертикаль Центр 2")
                    {
                        LinearGradientBrush ss = new LinearGradientBrush();
                        ss.EndPoint = new Point(0, 1);
                        GradientStop t = new GradientStop();
                        t.Color = this.Лево.Значение;
                        t.Offset = 0;
                        GradientStop t1 = new GradientStop();
                        t1.Color = this.Право.Значение;
                        // With stops at 0.4 and 0.6, each blend covers only 0.4 of the height
                        // instead of 0.5.
                        t1.Offset = 0.4F;

                        GradientStop t11 = new GradientStop();
                        t11.Color = this.Право.Значение;
                        t11.Offset = 0.6F;

                        GradientStop t2 = new GradientStop();
                        t2.Color = this.Лево.Значение;
                        t2.Offset = 1;
                        ss.GradientStops.Add(t);
                        ss.GradientStops.Add(t1);
                        ss.GradientStops.Add(t11);
                        ss.GradientStops.Add(t2);
                        значение = ss;
                        return ss;
                    }

                    if (ВидГрадиента == "Горизон Центр 2")
                    {
                        LinearGradientBrush ss = new LinearGradientBrush();
                        ss.EndPoint = new Point(1, 0);
                        GradientStop t = new GradientStop();
                        t.Color = this.Лево.Значение;
                        t.Offset = 0;
                        GradientStop t1 = new GradientStop();
                        t1.Color = this.Право.Значение;
                        t1.Offset = 0.4F;

                        GradientStop t11 = new GradientStop();
                        t11.Color = this.Право.Значение;
                        t11.Offset = 0.6F;

                        GradientStop t2 = new GradientStop();
                        t2.Color = this.Лево.Значение;
                        t2.Offset = 1;
                        ss.GradientStops.Add(t);
                        ss.GradientStops.Add(t1);
                        ss.GradientStops.Add(t11);
                        ss.GradientStops.Add(t2);
                        значение = ss;
                        return ss;
                    }

                }

           // Reached either with a cached brush or when the kind matched no branch. In the second
           // case null is returned and nothing is cached, so every later get repeats all the
           // comparisons.
           return значение;
           }
        }


        /// <summary>
        /// Lists 22 kinds, each matched by one branch of Значение. The spellings, including
        /// "Горизон Центр", must stay identical to the branch strings, or the kind yields a null
        /// brush.
        /// </summary>
        public static String[] ВидыГрадиентов = new String[] {"Моно","Вертикаль", "Вертикаль Центр","Горизонт","Горизон Центр",
                            "Лево Верх к Право Низ", "Лево Низ к Право Верх","Радиальный",
                                "Половина Низ", "Половина Низ Лево", "Половина Низ Право",
                                "Половина Верх","Половина Верх Лево", "Половина Верх Право",
                                "Радиальный Низ Лево", "Радиальный Низ Право", 
                                "Радиальный Верх Лево", "Радиальный Верх Право",
                                "Верх Право Низ Лево", "Верх Лево Низ Право",
                                "Вертикаль Центр 2", "Горизон Центр 2"


        };

         
        /// <summary>
        /// Copies the colour contents into this gradient's existing Цвет objects rather than
        /// sharing основание's instances. Later edits to one gradient therefore do not leak into
        /// the other, and both основание and its colours must be non-null.
        /// </summary>
        public void Заполнить(Градиент основание)
        {
            значение = null;
            this.Лево.Заполнить(основание.Лево);
            this.Право.Заполнить(основание.Право);
            this.ВидГрадиента = основание.ВидГрадиента;
        }

        /// <summary>
        /// Opaque mid-grey on both sides with kind Моно. The fourth argument is the alpha that
        /// УстановитьМоно also passes through.
        /// </summary>
        public void ФонПоУмолчанию()
        {
            значение = null;
            this.Лево.Установить(128, 128, 128, 255);
            this.Право.Установить(128, 128, 128, 255);
            this.ВидГрадиента = "Моно";
        }

        /// <summary>
        /// Same grey as ФонПоУмолчанию but with alpha 0, giving a fully transparent fill.
        /// </summary>
        public void ФонПрозрачный()
        {
            значение = null;
            this.Лево.Установить(128, 128, 128, 0);
            this.Право.Установить(128, 128, 128, 0);
            this.ВидГрадиента = "Моно";
        }

        /// <summary>
        /// Applies ТемноСиний to both colours and switches to Моно, giving a flat fill of that
        /// colour.
        /// </summary>
        public void ФонКнопкиПоУмолчанию()
        {
            значение = null;
            this.Лево.ТемноСиний();
            this.Право.ТемноСиний();
            this.ВидГрадиента = "Моно";
        }

        /// <summary>
        /// Opaque near-white, 250 on each channel, as a flat Моно fill.
        /// </summary>
        public void ФонПоУмолчаниюСветлый()
        {
            значение = null;
            this.Лево.Установить(250, 250, 250, 255);
            this.Право.Установить(250, 250, 250, 255);
            this.ВидГрадиента = "Моно";
        }

        /// <summary>
        /// Produces "left#g#right#g#kind" from the two colours' own text forms. A null kind
        /// concatenates as an empty string, so after a round trip it comes back as "" rather than
        /// null.
        /// </summary>
        public String ПолучитьТХТ()
        {
            return Лево.ПолучитьТХТ()+ "#g#" + Право.ПолучитьТХТ() + "#g#" + ВидГрадиента;
        }



        /// <summary>
        /// Loads into the existing colour objects, so the constructor's non-null Лево and Право are
        /// required. Input with fewer than three "#g#"-separated parts throws
        /// IndexOutOfRangeException, and any parts after the third are ignored.
        /// </summary>
        public void ЗагрузитьTXT(String данные)
        {
            значение = null;
            // StringSplitOptions.None keeps empty parts, so an empty kind or colour text still
            // occupies its position. The indexes 0, 1 and 2 therefore stay aligned.
            String[] дан= данные.Split(new String[] { "#g#" }, StringSplitOptions.None);
            Лево.ЗагрузитьTXT(дан[0]);
            Право.ЗагрузитьTXT(дан[1]);
            // Assigned through the setter, so loading raises "ВидГрадиента" even when the kind
            // text is unchanged.
            ВидГрадиента = дан[2];
        }



        /// <summary>
        /// The getter gives only the left colour, whatever the kind, which is a single
        /// representative colour for the gradient.
        /// </summary>
        public Xamarin.Forms.Color Цвет
        {
            get
            {
                return this.Лево.Значение;
            }
            set
            {

            }
            
        }


        /// <summary>
        /// Sets both sides to the same colour but keeps the current kind. Any kind then renders as
        /// a uniform fill, except that a null or unknown kind still yields no brush.
        /// </summary>
        public void УстановитьМоно(long r,long g,long b,long a)
        {
            значение = null;
            this.Лево.Установить(r, g, b, a);
            this.Право.Установить(r, g, b, a);
        }

        /// <summary>
        /// Creates both colours so that the in-place methods such as Заполнить, ЗагрузитьTXT and
        /// Инвертировать can write into them. The kind stays null, so Значение returns null until a
        /// kind is assigned.
        /// </summary>
        public Градиент() : base()
        {
            this.Лево = new Цвет();
            this.Право = new Цвет();
            


        }

        //Добавление цвета к существующему градиенту
        public void Добавить(SkiaSharp.SKColor colЛево, SkiaSharp.SKColor colПраво)
        {
            // The cache is cleared because both colours change in place, bypassing the Лево and
            // Право setters.
            значение = null;
            Лево.Добавить(colЛево);
            Право.Добавить(colПраво);
        }

        /// <summary>
        /// Delegates to each colour's Нормализовать after clearing the cached brush, so the next
        /// Значение read reflects the adjusted colours.
        /// </summary>
        public void Нормализовать()
        {
            значение = null;
            Лево.Нормализовать();
            Право.Нормализовать();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Sends the given property name with this instance as the sender, and does nothing when no
        /// handler is subscribed.
        /// </summary>
        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }


    }
}
