using System;
using evdetro.Models;

namespace evdetro.Droid
{
    public partial class SS
    {
        public int[] GetWidthHeight(byte[] image)
        {
            var размер = Стиль.ПолучитьРазмерBitmapИзСтроки(Convert.ToBase64String(image));
            return new[] { (int)размер.Width, (int)размер.Height };
        }

        public byte[] CompressJEPG(byte[] image)
        {
            return Convert.FromBase64String(Стиль.СжатьКартинку(Convert.ToBase64String(image)));
        }

        /// <summary>
        /// Распознавание речи есть только на телефоне: здесь GetSpeech не приходит
        /// </summary>
        public void StartSpeech()
        {
        }

        public void ClearEvent()
        {
            GetSpeech = null;
            GetShtrih = null;
            GetKey = null;
        }

        public void ClearEventKey()
        {
            GetKey = null;
        }

        /// <summary>
        /// Сигнал подаёт динамик телефона: здесь ничего не звучит
        /// </summary>
        public void Beep(int Длина)
        {
        }

        /// <summary>
        /// Панели управления (строки состояния и навигации) есть только на телефоне
        /// </summary>
        public void СкрытьПанельУправления()
        {
        }
    }
}
