using System;
using System.IO.Ports;
using System.IO;

namespace BaseSensor_ns
{
    internal enum ReaderType
    {
        Emulator, Pga, Pga309, Pga900, FG4250
    };

    public abstract class BaseReader
    {
        /// <summary>
        /// класс для работы с ПСИ
        /// </summary>
        protected readonly SerialPort sp;
   
        public BaseReader()
        {
            // The port defaults to COM1 at 4800 baud. setPort changes only the name, so the baud
            // rate stays 4800.
            sp = new SerialPort("COM1", 4800);
        }

        /// <summary>
        /// записывает память в устройство
        /// </summary>
        /// <param name="stream">область памяти</param>
        /// <param name="offset">смещение</param>
        /// <param name="count">количество записываемых ячеек</param>
        public void WriteEeprom(Stream stream, ushort offset, ushort count)
        {
        }

        /// <summary>
        /// устанавливает имя порта
        /// </summary>
        /// <param name="portName">имя порта</param>
        public void setPort(string portName)
        {
            if (sp.PortName != portName)
            {
                // SerialPort does not allow PortName to change while the port is open, so it is
                // closed first. It stays closed until Open is called again.
                if (sp.IsOpen)
                    sp.Close();
                sp.PortName = portName;
            }
        }

        /// <summary>
        /// возвращает имя порта 
        /// </summary>
        protected String PortName
        {
            get
            {
                return sp.PortName;
            }
        }

        /// <summary>
        /// открывает порт
        /// </summary>
        public void Open()
        {
            if (!sp.IsOpen)
                sp.Open();
            // The buffers are cleared on every call, even when the port was already open, so bytes
            // left from an earlier exchange are dropped.
            sp.DiscardInBuffer(); sp.DiscardOutBuffer();
        }

        /// <summary>
        /// закрывает порт
        /// </summary>
        protected void Close()
        {
            sp.Close();
        }

        #region IDisposable Members
        bool disposed = false;
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// When called from the finalizer, disposing is false and sp is not touched, since it may
        /// already have been finalized.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                    sp.Dispose();
                disposed = true;
            }
        }
        ~BaseReader()
        {
            Dispose(false);
        }
        #endregion
    }
}
