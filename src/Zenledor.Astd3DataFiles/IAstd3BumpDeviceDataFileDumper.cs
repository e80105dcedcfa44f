using System;
using System.Runtime.InteropServices;
using System.IO;
using Zenledor.DomainObjects;

namespace Zenledor.Astd3DataFiles
{
 #region	IAstd3BumpDeviceDataFileDumper classes

     /// <summary>
     /// Контракт дампера файлов удара
     /// </summary>
     [ComVisible(true)]
     [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
     [GuidAttribute("508DD863-31CD-4bb4-9889-BED38B21298C")]
     public interface IAstd3BumpDeviceDataFileDumper
     {
       /// <summary>
       /// Дампит файл удара в файл
       /// </summary>
       /// <param name="APFFileName">Путь файла удара</param>
       /// <param name="dumpFileName">Путь куда дампим</param>
       /// <param name="dumpType"> Что дампим</param>
       void DumpFile(String APFFileName , String dumpFileName , DumpType dumpType);

       /// <summary>
       /// Дампит файл удара
       /// </summary>
       /// <param name="APFFileName">Путь файла удара</param>
       /// <param name="dumpTextWriter">В какой поток</param>
       /// <param name="dumpType"> Что дампим</param>
       void DumpFile(String APFFileName , TextWriter dumpTextWriter , DumpType dumpType);        
     } 	
#endregion
}
