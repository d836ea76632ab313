/*
 * Supplies the program's user-facing text in Russian or English. Each message is a two-element
 * array with Russian at index 0 and English at index 1, and every public string property returns
 * the element picked by Language. The static constructor reads config.xml once, before the first
 * member is used, and fixes Language and KoreanDataType for the life of the process.
 * ObladorDeviceTypeSelect turns a device-type key into a display name through the same index,
 * caching the chosen pair between calls.
 */
using System;
using System.Xml;

namespace CorrectZeroPGAI
{
    /// <summary>
    /// Static, so the language is decided once per process; editing config.xml while the program
    /// runs changes nothing until the next start.
    /// </summary>
    internal static class LangVisualizer
    {
        /// <summary>
        /// The order matches the pair arrays, index 0 Russian and index 1 English, so an item's
        /// position equals the Language value it stands for.
        /// </summary>
        public static string[] cbLanguageItems = { "Русский", "English" };

        /// <summary>
        /// Serves as the index into every message pair. Only the static constructor sets it, and
        /// only to 0 or 1, so no getter can index out of range.
        /// </summary>
        public static int Language { get; }
        /// <summary>
        /// When this is 1, ObladorDeviceTypeSelect ignores its argument and always reports the OBLADOR15
        /// (4-20 mA) name.
        /// </summary>
        public static int KoreanDataType { get; }

        /// <summary>
        /// Every message field is a Russian/English pair read through Language; a new message needs
        /// both entries, or lookups with Language 1 throw IndexOutOfRangeException.
        /// </summary>
        private static readonly string[] _NeedReadDataFromSensor = { "Сначала надо прочитать данные с датчика", "First you need to read the data from the sensor" };

        /// <summary>
        /// This text and _DataToSensor carry their own leading or trailing spaces, so other text
        /// can be joined to them directly with no added separator.
        /// </summary>
        private static readonly string[] _AttemptingWriteSensor = { "Попытка записать данные датчика ", "Attempting to write sensor " };

        private static readonly string[] _DataToSensor = { " в датчик ", " data to sensor " };

        private static readonly string[] _ZeroRecoverySuccessful = { "Восстановление нуля прошло успешно", "Zero recovery has been successful" };

        private static readonly string[] _ZeroRecoveryError = { "Ошибка восстановления нуля", "Zero recovery error" };

        private static readonly string[] _Message = { "Сообщение", "Message" };

        private static readonly string[] _RestoringFactoryDefaultZero = { "Восстановление заводского нуля", "Restoring the factory default zero" };

        private static readonly string[] _CheckPgaSerialNumber = { "Проверка номера ТП pga", "Check pga serial number" };

        private static readonly string[] _CheckingCorrectedZeroPga = { "Проверка скорректированного нуля в pga", "Checking the corrected zero in pga" };

        private static readonly string[] _ReadingWholeEeprom = { "Чтение всей eeprom pga", "Reading the whole eeprom pga" };

        private static readonly string[] _RecordingChanges = { "Запись изменений", "Recording Changes" };

        private static readonly string[] _ZeroOutOfRange = { "Корректировка невозможна: ноль выходит за допустимые пределы.", "No adjustment possible: zero out of range." };

        private static readonly string[] _WritingKkvz = { "Запись Kkvz", "Writing Kkvz" };

        private static readonly string[] _SensorNotSupportDigitalZeroAdjustment = { "Данный датчик не поддерживает цифровую корректировку нуля.", "This sensor does not support digital zero adjustment." };

        private static readonly string[] _Error = { "Ошибка", "Error" };

        private static readonly string[] _SensorError = { "Ошибка датчика ", "Sensor error " };

        private static readonly string[] _StrainGauge = { "ТП", "Strain gauge" };

        private static readonly string[] _UnknownSensorType = { "Неизвестный тип датчика", "Unknown sensor type" };

        /// <summary>
        /// These label strings end with a colon and a space in both languages, so a value can be
        /// appended right after them.
        /// </summary>
        private static readonly string[] _SerialNumber = { "Номер ТП: ", "Serial number: " };

        private static readonly string[] _SensorType = { "Тип датчика: ", "Sensor type: " };

        private static readonly string[] _NumberOfZeroing = { "Количество обнулений: ", "Number of zeroing: " };

        private static readonly string[] _LastZeroing = { "Последнее обнуление: ", "Last zeroing: " };

        private static readonly string[] _PossibleZeroAdjustment = { "Возможная корректировка нуля: ", "Possible zero adjustment: " };

        private static readonly string[] _CurrentZeroAdjustment = { "Текущая корректировка нуля: ", "Current zero adjustment: " };

        /// <summary>
        /// The text holds a line break followed by a space, so where the display honours the line
        /// break the question appears on its own line.
        /// </summary>
        private static readonly string[] _DoesNotMatchSerialNumber = { "Номер ТП подключенного датчика не соответствует номеру ТП в программе. \n Вы уверены что хотите продолжить?", "The serial number of the connected sensor does not match the serial number in the program. \n Are you sure you want to continue?" };

        private static readonly string[] _Warning = { "Внимание", "Warning" };

        private static readonly string[] _ErrorWritingZero = { "Ошибка записи нуля", "Error writing zero" };

        private static readonly string[] _Correct = { "Поправить", "Correct" };

        private static readonly string[] _CurrentSensorReading = { "Укажите текущее показание датчика (мА):", "Indicate the current sensor reading (mA):" };

        private static readonly string[] _RequiredValue = { "Необходимое значение:", "Required value:" };

        private static readonly string[] _Read = { "Читать", "Read" };

        private static readonly string[] _RestoreFactoryZero = { "Восстановить заводской нуль", "Restore Factory default Zero" };

        private static readonly string[] _ReadingData = { "Чтение данных", "Reading data" };

        private static readonly string[] _Correction = { "Коррекция", "Correction" };

        private static readonly string[] _ComPort = { "Com-порт:", "Com-port" };

        private static readonly string[] _ZeroCorrection = { "Коррекция нуля", "Zero Correction" };

        private static readonly string[] _IncorrectValue = { "Некорректное значение", "Incorrect value" };

        /// <summary>
        /// These are unit suffixes; the Russian entries are written in Cyrillic letters, not the
        /// Latin letters of the English entries.
        /// </summary>
        private static readonly string[] _mA = { "мА", "mA" };

        private static readonly string[] _V = { "В", "V" };

        /// <summary>
        /// Caches the pair picked by the last ObladorDeviceTypeSelect call. A text that matches no
        /// case reuses the previous pair.
        /// </summary>
        private static string[] _ObladorDeviceType;

        /// <summary>
        /// Runs once, before any member of the class is first used. Both settings start at 0, so a
        /// file with neither entry gives Russian text and the normal device-type lookup.
        /// </summary>
        static LangVisualizer()
        {
            XmlDocument _config = new XmlDocument();

            try
            {
                // Loaded by a relative name; a missing or malformed file throws here and lands in
                // the catch below.
                _config.Load("config.xml");

                // Only the direct children of the root element are examined, not nested ones. When
                // an entry appears twice, the later one overwrites the earlier.
                foreach (XmlNode _conf in _config.DocumentElement.ChildNodes)
                {
                    // A child with no "name" attribute, or a non-element node such as a comment,
                    // is skipped.
                    if (_conf.Attributes == null || _conf.Attributes.GetNamedItem("name") == null)
                        continue;
                    // The name match is exact and case-sensitive. Only the value "en" selects
                    // English; "EN", "english" or any other value gives Russian. A "lang" entry
                    // with no "value" attribute throws NullReferenceException, which the catch
                    // below handles.
                    if (_conf.Attributes.GetNamedItem("name").Value.Equals("lang"))
                    {
                        if (Convert.ToString(_conf.Attributes.GetNamedItem("value").Value).Equals("en"))
                            Language = 1;
                        else
                            Language = 0;
                    }

                    // No else is needed: a name can match only one of the two tests, so each node
                    // sets at most one setting.
                    if (_conf.Attributes.GetNamedItem("name").Value.Equals("KoreanDataType"))
                    {
                        // Only the exact value "1" turns the mode on; values such as "true" or
                        // "01" leave it at 0.
                        if (Convert.ToString(_conf.Attributes.GetNamedItem("value").Value).Equals("1"))
                            KoreanDataType = 1;
                        else
                            KoreanDataType = 0;
                    }
                }
            }
            catch
            {
                // Any failure, from a missing file to a bad entry, forces Russian, even if a
                // "lang" entry read earlier had set English; for example, lang set to "en"
                // followed by a broken entry ends in Russian. KoreanDataType is not reset and
                // keeps whatever value it had reached before the failure.
                Language = 0;
            }
        }

        /// <summary>
        /// Like every getter below, this returns the entry at index Language from its pair: Russian
        /// when Language is 0, English when it is 1. Because Language cannot change after startup,
        /// each getter returns the same string for the whole run.
        /// </summary>
        public static string NeedReadDataFromSensor
        {
            get
            {
                return _NeedReadDataFromSensor[Language];
            }
        }

        public static string AttemptingWriteSensor
        {
            get
            {
                return _AttemptingWriteSensor[Language];
            }
        }

        public static string DataToSensor
        {
            get
            {
                return _DataToSensor[Language];
            }
        }

        public static string ZeroRecoverySuccessful
        {
            get
            {
                return _ZeroRecoverySuccessful[Language];
            }
        }

        public static string ZeroRecoveryError
        {
            get
            {
                return _ZeroRecoveryError[Language];
            }
        }

        public static string Message
        {
            get
            {
                return _Message[Language];
            }
        }

        public static string RestoringFactoryDefaultZero
        {
            get
            {
                return _RestoringFactoryDefaultZero[Language];
            }
        }

        public static string CheckPgaSerialNumber
        {
            get
            {
                return _CheckPgaSerialNumber[Language];
            }
        }

        public static string CheckingCorrectedZeroPga
        {
            get
            {
                return _CheckingCorrectedZeroPga[Language];
            }
        }

        public static string ReadingWholeEeprom
        {
            get
            {
                return _ReadingWholeEeprom[Language];
            }
        }

        public static string RecordingChanges
        {
            get
            {
                return _RecordingChanges[Language];
            }
        }

        public static string ZeroOutOfRange
        {
            get
            {
                return _ZeroOutOfRange[Language];
            }
        }

        public static string WritingKkvz
        {
            get
            {
                return _WritingKkvz[Language];
            }
        }

        public static string SensorNotSupportDigitalZeroAdjustment
        {
            get
            {
                return _SensorNotSupportDigitalZeroAdjustment[Language];
            }
        }

        /// <summary>
        /// This message pair is separate from the "Error" device-type key handled by
        /// ObladorDeviceTypeSelect, which shows the same word in both languages.
        /// </summary>
        public static string Error
        {
            get
            {
                return _Error[Language];
            }
        }

        public static string SensorError
        {
            get
            {
                return _SensorError[Language];
            }
        }

        public static string StrainGauge
        {
            get
            {
                return _StrainGauge[Language];
            }
        }

        public static string UnknownSensorType
        {
            get
            {
                return _UnknownSensorType[Language];
            }
        }

        public static string SerialNumber
        {
            get
            {
                return _SerialNumber[Language];
            }
        }

        public static string SensorType
        {
            get
            {
                return _SensorType[Language];
            }
        }

        public static string NumberOfZeroing
        {
            get
            {
                return _NumberOfZeroing[Language];
            }
        }

        public static string LastZeroing
        {
            get
            {
                return _LastZeroing[Language];
            }
        }

        public static string PossibleZeroAdjustment
        {
            get
            {
                return _PossibleZeroAdjustment[Language];
            }
        }

        public static string CurrentZeroAdjustment
        {
            get
            {
                return _CurrentZeroAdjustment[Language];
            }
        }

        public static string DoesNotMatchSerialNumber
        {
            get
            {
                return _DoesNotMatchSerialNumber[Language];
            }
        }

        public static string Warning
        {
            get
            {
                return _Warning[Language];
            }
        }

        public static string ErrorWritingZero
        {
            get
            {
                return _ErrorWritingZero[Language];
            }
        }

        public static string Correct
        {
            get
            {
                return _Correct[Language];
            }
        }

        public static string CurrentSensorReading
        {
            get
            {
                return _CurrentSensorReading[Language];
            }
        }

        public static string RequiredValue
        {
            get
            {
                return _RequiredValue[Language];
            }
        }

        public static string Read
        {
            get
            {
                return _Read[Language];
            }
        }

        public static string RestoreFactoryZero
        {
            get
            {
                return _RestoreFactoryZero[Language];
            }
        }

        public static string ReadingData
        {
            get
            {
                return _ReadingData[Language];
            }
        }

        public static string Correction
        {
            get
            {
                return _Correction[Language];
            }
        }

        public static string ComPort
        {
            get
            {
                return _ComPort[Language];
            }
        }

        public static string ZeroCorrection
        {
            get
            {
                return _ZeroCorrection[Language];
            }
        }

        public static string IncorrectValue
        {
            get
            {
                return _IncorrectValue[Language];
            }
        }

        public static string mA
        {
            get
            {
                return _mA[Language];
            }
        }

        public static string V
        {
            get
            {
                return _V[Language];
            }
        }

        /// <summary>
        /// Maps a device-type key to its display name in the current language. For example,
        /// "OBLADOR15_052" with English gives "OBLADOR15-052 (0.5-4.5 V)". A key that matches no case
        /// returns the name from the previous call. If no earlier call set the cache, indexing it
        /// throws NullReferenceException.
        /// </summary>
        public static string ObladorDeviceTypeSelect(string text)
        {
            // KoreanDataType is fixed at startup, so in this mode the cache is set on every call
            // and the NullReferenceException case cannot occur.
            if (KoreanDataType == 1)
            {
                // In KoreanDataType mode, every sensor is reported as OBLADOR15 (4-20 mA), whatever
                // key is passed.
                _ObladorDeviceType = new string[] { "МИДА15 (4-20 мА)", "OBLADOR15 (4-20 mA)" };
            }
            else
            {
                // Keys are compared exactly and case-sensitively, and there is no default branch;
                // a null key also matches no case and falls through to the cached pair.
                switch (text)
                {
                    // Keys ending in _deph or _R3SMD are separate entries, not suffix matches on
                    // OBLADOR13 or OBLADOR15.
                    case "OBLADOR13":
                        _ObladorDeviceType = new string[] { "МИДА12, МИДА13 (4-20 мА)", "OBLADOR12, OBLADOR13 (4-20 mA)" };
                        break;
                    case "OBLADOR13_deph":
                        _ObladorDeviceType = new string[] { "МИДА12, МИДА13 (4-20 мА)  увелич. регулировка нуля", "OBLADOR12, OBLADOR13 (4-20 mA)  increased zero adjustment" };
                        break;
                    case "OBLADOR13_R3SMD":
                        _ObladorDeviceType = new string[] { "МИДА12, МИДА13 (4-20 мА) R3SMD", "OBLADOR12, OBLADOR13 (4-20 mA) R3SMD" };
                        break;
                    case "OBLADOR15":
                        _ObladorDeviceType = new string[] { "МИДА15 (4-20 мА)", "OBLADOR15 (4-20 mA)" };
                        break;
                    case "OBLADOR15_R3SMD":
                        _ObladorDeviceType = new string[] { "МИДА15 (4-20 мА) R3SMD", "OBLADOR15 (4-20 mA) R3SMD" };
                        break;
                    // This case sits before the plain OBLADOR15_052 key, but case order does not
                    // matter because each case needs the whole key to be equal.
                    case "OBLADOR15_052_054":
                        _ObladorDeviceType = new string[] { "МИДА15-052(МДВГ..054-01) (0.5-4.5 В)", "OBLADOR15-052(МДВГ..054-01) (0.5-4.5 V)" };
                        break;
                    case "OBLADOR15_052":
                        _ObladorDeviceType = new string[] { "МИДА15-052 (0.5-4.5 В)", "OBLADOR15-052 (0.5-4.5 V)" };
                        break;
                    case "OBLADOR15_057":
                        _ObladorDeviceType = new string[] { "МИДА15-057 (0.5-4.5 В)", "OBLADOR15-057 (0.5-4.5 V)" };
                        break;
                    case "OBLADOR15_059":
                        _ObladorDeviceType = new string[] { "МИДА15-059 (0.5-4.5 В)", "OBLADOR15-059 (0.5-4.5 V)" };
                        break;
                    case "OBLADOR15_051_054":
                        _ObladorDeviceType = new string[] { "МИДА15-051(МДВГ..054) (0.4-2 В)", "OBLADOR15-051(МДВГ..054) (0.4-2 V)" };
                        break;
                    case "OBLADOR15_051":
                        _ObladorDeviceType = new string[] { "МИДА15-051 (0.4-2 В)", "OBLADOR15-051 (0.4-2 V)" };
                        break;
                    case "OBLADOR15_055":
                        _ObladorDeviceType = new string[] { "МИДА15-055 (0.4-2 В)", "OBLADOR15-055 (0.4-2 V)" };
                        break;
                    case "OBLADOR15_058":
                        _ObladorDeviceType = new string[] { "МИДА15-058 (0.4-2 В)", "OBLADOR15-058 (0.4-2 V)" };
                        break;
                    // As these cases show, the voltage keys map to output ranges: _0545V to
                    // 0.5-4.5 V, _16V to 1-6 V, _15V to 1-5 V, _05V to 0-5 V and _010V to 0-10 V.
                    case "OBLADOR13_078_0545V":
                        _ObladorDeviceType = new string[] { "МИДА13-078 (0.5-4.5 В)", "OBLADOR13-078 (0.5-4.5 V)" };
                        break;
                    case "OBLADOR13_0545V":
                        _ObladorDeviceType = new string[] { "МИДА13 (МДВГ..053) (0.5-4.5 В)", "OBLADOR13 (МДВГ..053) (0.5-4.5 V)" };
                        break;
                    case "OBLADOR13_078_16V":
                        _ObladorDeviceType = new string[] { "МИДА13-078 (1-6 В)", "OBLADOR13-078 (1-6 V)" };
                        break;
                    case "OBLADOR13_078_15V":
                        _ObladorDeviceType = new string[] { "МИДА13-078 (1-5 В)", "OBLADOR13-078 (1-5 V)" };
                        break;
                    case "OBLADOR13_078_05V":
                        _ObladorDeviceType = new string[] { "МИДА13-078 (0-5 В)", "OBLADOR13-078 (0-5 V)" };
                        break;
                    case "OBLADOR13_078_010V":
                        _ObladorDeviceType = new string[] { "МИДА13-078 (0-10 В)", "OBLADOR13-078 (0-10 V)" };
                        break;
                    // This entry and the next three use the same text in both languages, so
                    // Language has no visible effect on them.
                    case "PGA309new":
                        _ObladorDeviceType = new string[] { "PGA309new", "PGA309new" };
                        break;
                    // The key is "PGA900" but the display text is "PGA900new", unlike PGA309new,
                    // where key and text match.
                    case "PGA900":
                        _ObladorDeviceType = new string[] { "PGA900new", "PGA900new" };
                        break;
                    case "PKN":
                        _ObladorDeviceType = new string[] { "PKN", "PKN" };
                        break;
                    case "Error":
                        _ObladorDeviceType = new string[] { "Error", "Error" };
                        break;
                }
            }
            // Language is 0 or 1 and every cached pair has two entries, so this index is in range
            // whenever the cache has been set.
            return _ObladorDeviceType[Language];
        }

    }
}
