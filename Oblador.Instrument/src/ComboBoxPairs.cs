using System;
using System.Windows.Forms;

namespace Oblador.Instrument
{
    /// <summary>
    /// Расширенный ComboBox, позволяющий задавать как отображаемое значение
    /// так и значение в качестве объекта. Используется при открытии COM порта.
    /// Скопировано из AdjustingDevice
    /// </summary>
    public class ComboBoxPairs : ComboBox
    {
        /// <summary>
        /// Добавление новых элементов в явном виде
        /// </summary>
        /// <param name="data"></param>
        public void AddItems(object[,] data)
        {
            // Requires an N×2 array: column 0 holds the value and column 1 the text shown; an
            // empty first dimension gives an empty list.
            if (data.GetLength(1) != 2)
            {
                throw new ArgumentException("В массиве должно быть два столбца");
            }

            var pairs = new Pair[data.GetLength(0)];
            for (var i = 0; i < pairs.Length; i++)
            {
                // Text uses ToString, so a null in column 1 throws NullReferenceException.
                pairs[i] = new Pair { Value = data[i, 0], Text = data[i, 1].ToString() };
            }
            // Setting DataSource before the member names is the order WinForms binding needs here.
            DataSource = pairs;
            DisplayMember = "Text";
            ValueMember = "Value";
        }

        /// <summary>
        /// Для отображения содержимого <see cref="Value"/>
        /// </summary>
        public class Pair
        {
            public string Text { get; set; }
            public Object Value { get; set; }
        }
    }
}
