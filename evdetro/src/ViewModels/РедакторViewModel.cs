/*
 * Edits a document whose Строки list holds text blocks (Тип "") and picture blocks (Тип "1").
 * ТекущаяСтрока is the block that every action works on. Picking a row from the list makes it
 * current and sets Режим to match its type. Действие dispatches on a string parameter to add,
 * remove, move and format blocks, and to open colour popups. Pictures are added through an action
 * sheet, saved, and tied to their block by a comma-separated ID list. Выход closes the open panel
 * or mode one step at a time. It hands the document out through ОтветДокумент before leaving.
 */
using evdetro.Data;
using evdetro.Models;
using evdetro.CaldeLin.SelectColor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace evdetro.ViewModels
{
    public class РедакторViewModel : BaseViewModelСправочник<ДокументПросмотр>
    {
        private ДокументСтрока выделенныйЭлемент;
        private ДокументПросмотр документ;
        public event СобытиеДокумент ОтветДокумент;

        public ДокументСтрока ВыделенныйЭлемент
        {
            get => выделенныйЭлемент;
            set
            {
                // A non-null pick unmarks the old current row, marks the new one and makes it
                // current. A type other than "" or "1" leaves Режим as it was.
                if (value != null)
                {
                    if (ТекущаяСтрока != null)
                        ТекущаяСтрока.Выделен = false;
                    ТекущаяСтрока = value;
                    выделенныйЭлемент = value;
                    выделенныйЭлемент.Выделен = true;
                    // Re-enters this setter with null, which stores null and raises the notice.
                    // The list selection is cleared, while ТекущаяСтрока keeps the picked row.
                    ВыделенныйЭлемент = null;
                    if (ТекущаяСтрока.Тип == "")
                        Режим = "Текст";
                    else
                    if (ТекущаяСтрока.Тип == "1")
                        Режим = "Картинка";
                    OnPropertyChanged("ТекущаяСтрока");
                    OnPropertyChanged("Режим");
                    return;
                }
                выделенныйЭлемент = value;
                OnPropertyChanged("ВыделенныйЭлемент");
            }
        }

        public ДокументПросмотр Документ
        {
            get { return документ; }
            set { документ = value; OnPropertyChanged("Документ"); }
        }

        public ДокументСтрока ВыбаннаяСтрока { get; set; }
        public ДокументСтрока ТекущаяСтрока { get; set; }
        public string Режим { get; set; } = "";
        /// <summary>
        /// Remembered colours that each new text block copies. The colour popups update them.
        /// </summary>
        public Цвет ТекущийЦветТекста;
        public Цвет ТекущийЦветФона;
        public bool РазмерТекста { get; set; }
        public bool РежимВыравнивания { get; set; }

        public РедакторViewModel()
        {
            Документ = new ДокументПросмотр();
            // The remembered colours are filled from the new document's colours. New text blocks
            // start from them.
            ТекущийЦветТекста = new Цвет(0, 0, 0);
            ТекущийЦветФона = new Цвет();
            ТекущийЦветФона.Заполнить(Документ.ФонЦвет);
            ТекущийЦветТекста.Заполнить(Документ.ТекстЦвет);
        }
        /// <summary>
        /// Exactly one branch runs for a matching string. Any other parameter, or one that is not a
        /// string, only reaches the shared refresh at the end.
        /// </summary>
        public override async void Действие(object параметр)
        {
            if (параметр as string == "Текст")
            {
                Режим = "Текст";
                // A new text block takes the last chosen text and background colours and is
                // appended after all existing blocks.
                ТекущаяСтрока = new ДокументСтрока();
                ТекущаяСтрока.ТекстЦвет.Заполнить(ТекущийЦветТекста);
                ТекущаяСтрока.ФонЦвет.Заполнить(ТекущийЦветФона);
                ТекущаяСтрока.ЭтоНовый = true;
                ТекущаяСтрока.Тип = "";
                ТекущаяСтрока.Обновить();
                Документ.Строки.Add(ТекущаяСтрока);
                OnPropertyChanged("ТекущаяСтрока");
            }
            else
            if (параметр as string == "Картинка")
            {
                Режим = "Картинка";
                ТекущаяСтрока = new ДокументСтрока();
                ТекущаяСтрока.Тип = "1";
                ТекущаяСтрока.ЭтоНовый = true;
                Документ.Строки.Add(ТекущаяСтрока);
                OnPropertyChanged("ТекущаяСтрока");
                // The picture block is already in the list before the picture source is asked for;
                // a cancel takes it out again.
                НажатиеВыборКартинки();
            }
            else
            if (параметр as string == "Скрыть")
            {
                // Closing the panel clears the new-block mark and sends the whole document to
                // ОтветДокумент with an empty second argument.
                if (ТекущаяСтрока.ЭтоНовый)
                    ТекущаяСтрока.ЭтоНовый = false;
                ОтветДокумент?.Invoke(Документ, "");
                Режим = "";
            }
            else
            if (параметр as string == "УдалитьБлок")
            {
                Документ.Строки.Remove(ТекущаяСтрока);
                Режим = "";
            }
            else
            if (параметр as string == "РазмерТекста")
            {
                // Only opens the size panel. One of the four size entries below picks the size and
                // closes it.
                РазмерТекста = true;
                OnPropertyChanged("РазмерТекста");
            }
            else
            if (параметр as string == "РазмерМикро")
            {
                // РазмерыТекста is read by position: 0 for micro, 1 for small, 2 for medium, 3 for
                // large.
                ТекущаяСтрока.РазмерТекст = ДокументСтрока.РазмерыТекста[0];
                РазмерТекста = false;
                OnPropertyChanged("РазмерТекста");
            }
            else
            if (параметр as string == "РазмерМаленький")
            {
                ТекущаяСтрока.РазмерТекст = ДокументСтрока.РазмерыТекста[1];
                РазмерТекста = false;
                OnPropertyChanged("РазмерТекста");
            }
            else
            if (параметр as string == "РазмерСредний")
            {
                ТекущаяСтрока.РазмерТекст = ДокументСтрока.РазмерыТекста[2];
                РазмерТекста = false;
                OnPropertyChanged("РазмерТекста");
            }
            else
            if (параметр as string == "РазмерБольшой")
            {
                ТекущаяСтрока.РазмерТекст = ДокументСтрока.РазмерыТекста[3];
                РазмерТекста = false;
                OnPropertyChanged("РазмерТекста");
            }
            else
            if (параметр as string == "Выравнивание")
            {
                РежимВыравнивания = true;
                OnPropertyChanged("РежимВыравнивания");
            }
            else
            if (параметр as string == "ВыравниваниеЛево")
            {
                РежимВыравнивания = false;
                // Выравнивание is read by position: 0 for left, 1 for centre, 2 for right.
                ТекущаяСтрока.ГоризонтальTXT = ДокументСтрока.Выравнивание[0];
                OnPropertyChanged("РежимВыравнивания");
            }
            else
            if (параметр as string == "ВыравниваниеЦентр")
            {
                РежимВыравнивания = false;
                ТекущаяСтрока.ГоризонтальTXT = ДокументСтрока.Выравнивание[1];
                OnPropertyChanged("РежимВыравнивания");
            }
            else
            if (параметр as string == "ВыравниваниеПраво")
            {
                РежимВыравнивания = false;
                ТекущаяСтрока.ГоризонтальTXT = ДокументСтрока.Выравнивание[2];
                OnPropertyChanged("РежимВыравнивания");
            }
            else
            if (параметр as string == "Жирный")
            {
                // A toggle between Написания[1] and Написания[0]. It also replaces italic: a block
                // at [2] becomes [1]. Bold and italic therefore never combine.
                if (ТекущаяСтрока.НаписаниеTXT == ДокументСтрока.Написания[1])
                    ТекущаяСтрока.НаписаниеTXT = ДокументСтрока.Написания[0];
                else
                    ТекущаяСтрока.НаписаниеTXT = ДокументСтрока.Написания[1];
                OnPropertyChanged("РежимВыравнивания");
            }
            else
            if (параметр as string == "Курсив")
            {
                // The same toggle with Написания[2]. A bold block at [1] becomes italic, not bold
                // and italic.
                if (ТекущаяСтрока.НаписаниеTXT == ДокументСтрока.Написания[2])
                    ТекущаяСтрока.НаписаниеTXT = ДокументСтрока.Написания[0];
                else
                    ТекущаяСтрока.НаписаниеTXT = ДокументСтрока.Написания[2];
                OnPropertyChanged("РежимВыравнивания");
            }
            else
            if (параметр as string == "ПросмотрКартинки")
            {
                КартинкаViewModel.ПоказатьКартинку(ТекущаяСтрока.Картинка, false);
            }
            else
            if (параметр as string == "ЦветТекста")
            {
                var popup = new SelectColorPopUp();
                (popup.BindingContext as SelectColorViewModel).ЦветПолучатель = ТекущаяСтрока.ТекстЦвет;
                await Navigation.ShowPopupAsync(popup);
                ТекущийЦветТекста.Заполнить((popup.BindingContext as SelectColorViewModel).ЦветПолучатель);
                OnPropertyChanged("ТекущаяСтрока");
            }
            else
            if (параметр as string == "ЦветФона")
            {
                var popup = new SelectColorPopUp();
                (popup.BindingContext as SelectColorViewModel).ЦветПолучатель = ТекущаяСтрока.ФонЦвет;
                await Navigation.ShowPopupAsync(popup);
                ТекущийЦветФона.Заполнить((popup.BindingContext as SelectColorViewModel).ЦветПолучатель);
                OnPropertyChanged("ТекущаяСтрока");
            }
            else
            if (параметр as string == "ЦветФонаДокумента")
            {
                var popup = new SelectColorPopUp();
                (popup.BindingContext as SelectColorViewModel).ЦветПолучатель = Документ.ФонЦвет;
                await Navigation.ShowPopupAsync(popup);
                Документ.ОбновитьФон();
                OnPropertyChanged("Документ");
            }
            else
            if (параметр as string == "СдвинутьВВерх")
            {
                // Moving up wraps around. With 3 blocks and the current one at 0, the target is
                // -1, which becomes 2, so the block moves to the end.
                int i1 = Документ.Строки.IndexOf(ТекущаяСтрока);
                int i2 = i1 - 1;
                if (i2 < 0)
                    i2 = Документ.Строки.Count - 1;
                Документ.Строки.Move(i1,i2);
            }
            else
            if (параметр as string == "СдвинутьВНиз")
            {
                // Moving down wraps the other way. With 3 blocks and the current one at 2, the
                // target is 3, which becomes 0, so the block moves to the top.
                int i1 = Документ.Строки.IndexOf(ТекущаяСтрока);
                int i2 = i1 + 1;
                if (i2 >= Документ.Строки.Count)
                    i2 = 0;
                Документ.Строки.Move(i1, i2);
            }

            // After any action that leaves a current block, its text is refreshed and both Режим
            // and ТекущаяСтрока are re-announced. This also covers branches that did not raise
            // these notices themselves.
            if (ТекущаяСтрока != null)
            {
                ТекущаяСтрока.ОбновитьТекст();
                OnPropertyChanged("Режим");
                OnPropertyChanged("ТекущаяСтрока");
            }
        }
        /// <summary>
        /// Set while the action sheet is open, so a second call during that time returns at once.
        /// </summary>
        bool ОжиданиеОтветаНаВопрос = false;
        async void НажатиеВыборКартинки()
        {
            if (ОжиданиеОтветаНаВопрос)
                return;
            // With more than 16 pictures the sheet is not shown and the block stays as it is.
            if (ТекущаяСтрока.СписокКартинок!=null)
                if (ТекущаяСтрока.СписокКартинок.Count > 16)
                {
                    ОжиданиеОтветаНаВопрос = false;
                    return;
                }
            ОжиданиеОтветаНаВопрос = true;
            string[] списокСообщений = new string[] { "Файл", "Фото, Видео" };
            // "Вставить" is offered only while Картинка.Буфер holds a copied picture.
            if (Картинка.Буфер != null)
                списокСообщений = new string[] { "Файл", "Фото, Видео" , "Вставить" };

            // Any answer other than the three options falls to the last branch, which drops the
            // new block and closes the panel.
            string ответ = await Application.Current.MainPage.DisplayActionSheet("Выберите действие", "Отмена", null, списокСообщений);

            if (ответ == "Файл")
            {
                // The picker answers through ДобавитьКартинку(string) for each picked file. With no
                // file back the new block is dropped and the panel closed, the same as a cancel.
                await Картинка.ВыборКартинки(new evdetro.Data.СобытиеОдинПараметр(ДобавитьКартинку));
                if (ТекущаяСтрока.СписокКартинок == null)
                {
                    Документ.Строки.Remove(ТекущаяСтрока);
                    Режим = "";
                    OnPropertyChanged("Режим");
                }
            }
            else
            if (ответ == "Фото, Видео")
            {
                Картинка кр = await Картинка.СнятьФото(800);
                // The photo is marked as made here, so saving the document uploads it. A null
                // photo drops the new block and closes the panel, the same as a cancel.
                if (кр != null)
                {
                    кр.ЭтоСоздатель = true;
                    ДобавитьКартинку(кр);
                }
                else
                {
                    Документ.Строки.Remove(ТекущаяСтрока);
                    Режим = "";
                    OnPropertyChanged("Режим");
                }
            }
            else
            if (ответ == "Вставить")
            {
                // A null buffer at this point leaves the block in place with no picture.
                Картинка кр = Картинка.Буфер;
                // A copy of the copied picture, made here with its own ID (as an appeal pastes),
                // so saving the document uploads it; a video's copy keeps its type and its clip.
                if (кр != null)
                {
                    ДобавитьКартинку(кр.КартинкаТХТ);
                    // The string overload appended a new picture with a new ID, so the last list
                    // entry is that copy.
                    Картинка копия = ТекущаяСтрока.СписокКартинок.Last();
                    копия.ТипМедиа = кр.ТипМедиа;
                    копия.Save();
                    if (кр.ТипМедиа == "1")
                        System.IO.File.WriteAllBytes(копия.ПолучитьПутьКФайлуПоИД(), Convert.FromBase64String(кр.ПолучитьВидео()));
                }
            }
            else
            {
                Документ.Строки.Remove(ТекущаяСтрока);
                Режим = "";
                OnPropertyChanged("Режим");
            }

            // Cleared on every path that reaches the end, so the sheet can be opened again.
            ОжиданиеОтветаНаВопрос = false;
        }

        /// <summary>
        /// Saves the picture first and creates the list when it is missing. The block's shown
        /// picture is always the first in the list, so only the first added picture sets it.
        /// </summary>
        void ДобавитьКартинку(Картинка кр)
        {
            кр.Save();
            if (ТекущаяСтрока.СписокКартинок == null)
                ТекущаяСтрока.СписокКартинок = new List<Картинка>();
            ТекущаяСтрока.СписокКартинок.Add(кр);
            ТекущаяСтрока.Картинка = ТекущаяСтрока.СписокКартинок[0];
            ИнициализироватьКартинки();
        }

        /// <summary>
        /// Rebuilds КартинкиИД from the list order. For pictures with IDs "a" and "b" it becomes
        /// "a,b". A missing or empty list gives "". The picture views are then refreshed.
        /// </summary>
        public void ИнициализироватьКартинки()
        {
            string картинки = "";
            string разделитель = "";
            if (ТекущаяСтрока.СписокКартинок != null)
            {
                foreach (Картинка к in ТекущаяСтрока.СписокКартинок)
                {
                    картинки = картинки + разделитель + к.ID;
                    разделитель = ",";
                }
            }
            ТекущаяСтрока.КартинкиИД = картинки;
            ТекущаяСтрока.ОбновитьВидимостьКартинок(null, "");
        }

        /// <summary>
        /// Turns a picked file's text into a picture. The owner is "o" followed by the document Id.
        /// It is marked as made here and gets a fresh GUID as its ID.
        /// </summary>
        void ДобавитьКартинку(string s)
        {
            Картинка кр = new Картинка();
            кр.КартинкаТХТ = s;
            кр.Заполнить120();
            кр.Владелец = "o" + Документ.Id;
            кр.ЭтоСоздатель = true;
            кр.ID = Guid.NewGuid().ToString();
            ДобавитьКартинку(кр);
        }
        /// <summary>
        /// Each exit press closes one layer. The size panel goes first, then the alignment panel,
        /// then the current mode. Only with none of these open is the document sent to
        /// ОтветДокумент and the base exit run.
        /// </summary>
        public new void Выход()
        {
            if (РазмерТекста)
            {
                РазмерТекста = false;
                OnPropertyChanged("РазмерТекста");
                return;
            }
            if (РежимВыравнивания)
            {
                РежимВыравнивания = false;
                OnPropertyChanged("РежимВыравнивания");
                return;
            }
            if (Режим != "" && Режим!=null)
            {
                Режим = "";
                OnPropertyChanged("Режим");
            }
            else
            {
                ОтветДокумент?.Invoke(Документ, "");
                base.Выход();
            }
        }
        /// <summary>
        /// Both this getter and the base one cache their command in the same onВыход field.
        /// Whichever is read first decides which Выход the command runs.
        /// </summary>
        public new ICommand OnВыход => onВыход ?? (onВыход = new Command(Выход));

    }
}
