/*
 * Writes a parsed route inspection file as indented, readable text to a caller-supplied
 * TextWriter. It writes the system identification block first, then each inspection with its
 * vibration points, tachometer points and SAU points, in that order. Each point gives its
 * measurement time, optional machine and model point descriptions, and its channel data. Vibration
 * channels expand further into calculated parameters, wave or envelope signals with their sample
 * arrays, synchronous waves and frequency bands. One DUMP_MODE flag decides whether enum fields
 * print as integers or as names, and one try block turns any exception into a false result with
 * its message.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Astd3DataFileLib;
using Zenledor.AstdFilesCommon;

using Zenledor.DomainObjects;


namespace Zenledor.Astd3DataFiles
{
	/// <summary>
	/// Работа с файлами маршрутных обходов Astd3VDX в формате AnalystX версий 3.х
	/// </summary>
	public sealed partial class Astd3VDInspectionFile : Astd3InspectionRouteFilesBase
	{
		#region Методы
        /// <summary>
        /// Выполняет сброс всех данных класс в текстовый файл
        /// </summary>
        /// <param name="dumpTextWriter">Файл для сброса информации в текстовом виде</param>
        /// <param name="mode">Режим сброса информации</param>
        /// <param name="errMsg">Сообщение об ошибке</param>
        /// <returns>
        /// true - в случае успеха
        /// false - в случае ошибки, сообщение об ошибке в errMsg
        /// </returns>

        public bool DumpTXT(System.IO.TextWriter dumpTextWriter, DUMP_MODE mode, out string errMsg)
        {
            // Both outputs start in the success state, and only the catch block at the end changes
            // them. errMsg therefore stays empty unless an exception is caught while dumping.
            errMsg = String.Empty;
            bool retVal = true;

            // Only DUMP_MODE.Strict turns strict formatting on; every other mode value takes the
            // name-printing branches. In strict mode enum fields are written through an (int)
            // cast, so the text depends only on the stored numbers and not on the enum member
            // names.
            bool isStrictMode = (mode == DUMP_MODE.Strict);

            // Everything is written inside one try, with no buffering or rollback. If an exception
            // occurs partway, the lines already written stay in the writer and the rest of the
            // dump is missing. The method neither flushes nor closes the writer; the caller owns
            // it.
            try
            {
                // The system identification comes from m_File and is written before any inspection
                // data, followed by one blank line. Numeric codes are formatted directly, while
                // the name fields are character arrays that must first be turned into strings.
                ASTD3_SYSTEM_ID systemID = m_File.SystemID;

                dumpTextWriter.WriteLine("SystemID");
                // The dump labels do not match the property names. CompanyCode and CompanyName
                // print OrganizationCode and OrganizationName. Anyone matching dump text back to
                // fields, or parsing this output, has to use this mapping.
                dumpTextWriter.WriteLine("  CompanyCode  = {0}", systemID.OrganizationCode);
                dumpTextWriter.WriteLine("  PlantCode    = {0}", systemID.PlantCode);
                dumpTextWriter.WriteLine("  WorkShopCode = {0}", systemID.WorkShopCode);
                // Names are converted by ConvertCharArrayToCSharpString before formatting and are
                // wrapped in single quotes, so leading or trailing spaces that survive the
                // conversion stay visible in the dump.
                dumpTextWriter.WriteLine("  CompanyName  = '{0}'", ConvertCharArrayToCSharpString(systemID.OrganizationName));
                dumpTextWriter.WriteLine("  PlantName    = '{0}'", ConvertCharArrayToCSharpString(systemID.PlantName));
                dumpTextWriter.WriteLine("  WorkShopName = '{0}'", ConvertCharArrayToCSharpString(systemID.WorkShopName));
                dumpTextWriter.WriteLine();

                // m_Inspections must not be null. Reading Length on null throws, which is caught
                // and returns false after only the SystemID block has been written. An empty array
                // produces just the SystemID block and a true result.
                if (m_Inspections.Length > 0)
                {
                    // Inspections are written in array order. Each inspection's whole subtree
                    // (vibration, tacho and SAU points) is finished before the next
                    // InspectionsData header, so a block ends where the next header begins.
                    for (int i = 0; i < m_Inspections.Length; i++)
                    {
                        // The header index is the zero-based position in m_Inspections. Times and
                        // IDs use the default text form of their types under the writer's format
                        // provider, so the same file can dump differently under different
                        // cultures.
                        dumpTextWriter.WriteLine("InspectionsData[{0}]", i);
                        dumpTextWriter.WriteLine("  MachineRegimeType: {0}", m_Inspections[i].MachineRegimeType);
                        dumpTextWriter.WriteLine("  BeginInspectionTime: {0}", m_Inspections[i].BeginInspectionTime);
                        dumpTextWriter.WriteLine("  EndInspectionTime:   {0}", m_Inspections[i].EndInspectionTime);
                        dumpTextWriter.WriteLine("  InspectionID:        {0}", m_Inspections[i].InspectionID);
                        dumpTextWriter.WriteLine("  MachineID:           {0}", m_Inspections[i].MachineID);
                        dumpTextWriter.WriteLine();

                        // Измерения в Вибро точках
                        IInspVibroPointData[] vpd = m_Inspections[i].VibroPoints;
                        // Each vibration point is written in full, with its descriptions and then
                        // every channel, before the next VibroPoints header. A null VibroPoints
                        // array throws at the Length check and ends the dump with false.
                        for (int j = 0; j < vpd.Length; j++)
                        {
                            dumpTextWriter.WriteLine("  VibroPoints[{0}]", j);
                            // The point's measurement time comes first, then a blank line, before
                            // the optional machine and model point blocks.
                            dumpTextWriter.WriteLine("    MeasurementTime: {0}", vpd[j].MeasurementTime);
                            dumpTextWriter.WriteLine();

                            #region Info по измерению: MachinePoint

                            // The machine point description is optional. When it is null the whole
                            // block is left out with no placeholder line, so the dump does not
                            // show whether it was null or simply absent.
                            MachinePoint mptvp = vpd[j].MachinePoint;
                            if (mptvp != null)
                            {
                                dumpTextWriter.WriteLine("    MachinePoint");
                                // Number and OrderNumer are two different fields and are both
                                // printed. The label spelling OrderNumer follows the property name
                                // as it stands.
                                dumpTextWriter.WriteLine("      Identifier: {0}", mptvp.Identifier);
                                dumpTextWriter.WriteLine("      Number:     {0}", mptvp.Number);
                                dumpTextWriter.WriteLine("      OrderNumer: {0}", mptvp.OrderNumer);
                                dumpTextWriter.WriteLine("      Name:      \'{0}\'", mptvp.Name);
                                dumpTextWriter.WriteLine("      Comments:  \'{0}\'", mptvp.Comments);
                                dumpTextWriter.WriteLine();
                            }

                            #endregion Info по измерению: MachinePoint

                            #region Info по измерению: ModelPointProperties

                            // In the model point block the label Number prints PointOrderNumber,
                            // not a Number field. This differs from the machine point block above,
                            // where Number prints the Number property. Suffix appears only for
                            // model points.
                            ModelPointProperties mppvp = vpd[j].ModelPoint;
                            if (mppvp != null)
                            {
                                dumpTextWriter.WriteLine("    ModelPointProperties");
                                dumpTextWriter.WriteLine("      Identifier: {0}", mppvp.Identifier);
                                dumpTextWriter.WriteLine("      OrderNumer: {0}", mppvp.OrderNumer);
                                dumpTextWriter.WriteLine("      Number:     {0}", mppvp.PointOrderNumber);
                                dumpTextWriter.WriteLine("      Name:      \'{0}\'", mppvp.Name);
                                dumpTextWriter.WriteLine("      Comments:  \'{0}\'", mppvp.Comments);
                                dumpTextWriter.WriteLine("      Suffix:    \'{0}\'", mppvp.Suffix);
                                dumpTextWriter.WriteLine();
                            }

                            #endregion Info по измерению: ModelPointProperties

                            #region Сброс виброканалов

                            // Channels are indexed with a short counter and printed in array order
                            // under the point. Each channel shows its properties, calculated
                            // parameters, wave, envelope and bands, in that order.
                            IVibroChannelData[] vpcd = vpd[j].VibroChannels;
                            for (short k = 0; k < vpcd.Length; k++)
                            {
                                dumpTextWriter.WriteLine("    VibroChannels[{0}]", k);

                                #region  Сброс информации о виброканалах

                                // Channel properties are optional. When they are null the channel
                                // header is followed directly by its calculated parameter
                                // sections.
                                ChannelProperties chprop = vpcd[k].Properties;
                                if (chprop != null)
                                {
                                    dumpTextWriter.WriteLine("      Properties");

                                    dumpTextWriter.WriteLine("        Identifier: {0}", chprop.Identifier);
                                    dumpTextWriter.WriteLine("        OrderNumer: {0}", chprop.OrderNumer);

                                    // This if/else pattern repeats for every enum field below.
                                    // Strict mode writes the underlying integer through the (int)
                                    // cast, so a stored 2 prints as 2. The other branch lets the
                                    // format call use the enum's ToString, which prints the member
                                    // name, or the number when no member matches.
                                    if (isStrictMode) dumpTextWriter.WriteLine("        Direction:  {0}", (int)chprop.Direction);
                                    else dumpTextWriter.WriteLine("        Direction:  {0}", chprop.Direction);

                                    if (isStrictMode) dumpTextWriter.WriteLine("        Angle:  {0}", chprop.Angle);
                                    else dumpTextWriter.WriteLine("        Angle:  {0}", chprop.Angle);

                                    // SyncroId, Name and Comments are written the same way in both
                                    // modes. Name and Comments are quoted so empty values still
                                    // show as ''.
                                    dumpTextWriter.WriteLine("        SyncroId:   {0}", chprop.SyncroId);

                                    dumpTextWriter.WriteLine("        Name:      \'{0}\'", chprop.Name);
                                    dumpTextWriter.WriteLine("        Comments:  \'{0}\'", chprop.Comments);
                                    dumpTextWriter.WriteLine();
                                }

                                #endregion  Сброс информации о виброканалах

                                #region Сброс информации о Calc морды, ...

                                // The channel's Signal must be non-null, and so must its
                                // CalcParameters collection, or the loop throws and the dump ends
                                // with false. Each parameter gets its own heading, and a blank
                                // line closes every entry, whether or not its properties were
                                // printed.
                                foreach (ICalcParameterData cpd in vpcd[k].Signal.CalcParameters)
                                {
                                    // The heading is always the ToString form of
                                    // ParameterValueType, even in strict mode. Only the
                                    // ParameterValueType line inside the properties block below
                                    // switches to the integer form.
                                    dumpTextWriter.WriteLine("      " + cpd.Properties.ParameterValueType.ToString());

                                    dumpTextWriter.WriteLine("        MeasurementTime: {0}", cpd.MeasurementTime);
                                    // The measured value and its time come from the parameter
                                    // object itself. Its descriptive settings come from the
                                    // separate Properties object below.
                                    dumpTextWriter.WriteLine("        Value:           {0}", cpd.Value);
                                    dumpTextWriter.WriteLine();

                                    // The properties block prints identification and type
                                    // settings. Validity is taken from cpd, the measurement, not
                                    // from pp, because validity belongs to this reading.
                                    ParameterProperties pp = cpd.Properties;
                                    if (pp != null)
                                    {
                                        dumpTextWriter.WriteLine("        Properties");
                                        dumpTextWriter.WriteLine("          Identifier:         {0}", pp.Identifier);
                                        dumpTextWriter.WriteLine("          OrderNumer:         {0}", pp.OrderNumer);

                                        if (isStrictMode) dumpTextWriter.WriteLine("          ParameterValueType: {0}", (int)pp.ParameterValueType);
                                        else dumpTextWriter.WriteLine("          ParameterValueType: {0}", pp.ParameterValueType);

                                        if (isStrictMode) dumpTextWriter.WriteLine("          UnitType:           {0}", (int)pp.UnitType);
                                        else dumpTextWriter.WriteLine("          UnitType:           {0}", pp.UnitType);

                                        if (isStrictMode) dumpTextWriter.WriteLine("          Validity:           {0}", (int)cpd.Validity);
                                        else dumpTextWriter.WriteLine("          Validity:           {0}", cpd.Validity);

                                        if (isStrictMode) dumpTextWriter.WriteLine("          DataSize:           {0}", (int)pp.DataSize);
                                        else dumpTextWriter.WriteLine("          DataSize:           {0}", pp.DataSize);

                                        if (isStrictMode) dumpTextWriter.WriteLine("          DataType:           {0}", (int)pp.DataType);
                                        else dumpTextWriter.WriteLine("          DataType:           {0}", pp.DataType);

                                        dumpTextWriter.WriteLine("          Name:              \'{0}\'", pp.Name);
                                        dumpTextWriter.WriteLine("          Comments:          \'{0}\'", pp.Comments);
                                    }

                                    // This blank line ends each calculated parameter entry,
                                    // separating it from the next one or from the wave section
                                    // that follows.
                                    dumpTextWriter.WriteLine();
                                }

                                #endregion  Сброс информации о Calc морды, ...

                                #region Сброс информации о Wave, ...

                                // The as cast yields null when Signal does not implement IWave,
                                // and then the whole wave section is skipped. The wave and
                                // envelope checks are independent, so a signal implementing both
                                // interfaces gets both sections.
                                IWave wave = vpcd[k].Signal as IWave;
                                if (wave != null)
                                {
                                    dumpTextWriter.WriteLine("      Wave");

                                    // Measurement time and the value range come from the wave
                                    // object itself and are printed before its settings.
                                    dumpTextWriter.WriteLine("        MeasurementTime: {0}", wave.MeasurementTime);
                                    dumpTextWriter.WriteLine("        MinValue:        {0}", wave.MinValue);
                                    dumpTextWriter.WriteLine("        MaxValue:        {0}", wave.MaxValue);
                                    dumpTextWriter.WriteLine();

                                    // wp.Spectrum is read below without a null check. Whenever
                                    // wave properties exist, the spectrum object must exist too,
                                    // or the exception stops the dump and the method returns
                                    // false.
                                    WaveProperties wp = wave.Properties;
                                    if (wp != null)
                                    {
                                        dumpTextWriter.WriteLine("        Properties");
                                        dumpTextWriter.WriteLine("          Identifier:         {0}", wp.Identifier);
                                        dumpTextWriter.WriteLine("          OrderNumer:         {0}", wp.OrderNumer);
                                        dumpTextWriter.WriteLine("          Name:              \'{0}\'", wp.Name);
                                        dumpTextWriter.WriteLine("          Comments:          \'{0}\'", wp.Comments);
                                        // The labels MinFreq and MaxFreq print LowFrequency and
                                        // HighFrequency. Samples, the frequencies and the
                                        // averaging settings are formatted raw, with no
                                        // strict-mode switch.
                                        dumpTextWriter.WriteLine("          Samples:            {0}", wp.Samples);
                                        dumpTextWriter.WriteLine("          MinFreq:            {0}", wp.LowFrequency);
                                        dumpTextWriter.WriteLine("          MaxFreq:            {0}", wp.HighFrequency);
                                        dumpTextWriter.WriteLine("          AverageAttenuation: {0}", wp.AverageAttenuation);
                                        dumpTextWriter.WriteLine("          AverageNumber:      {0}", wp.AverageNumber);

                                        if (isStrictMode) dumpTextWriter.WriteLine("          AverageSyncType:    {0}", (int)wp.AverageSyncType);
                                        else dumpTextWriter.WriteLine("          AverageSyncType:    {0}", wp.AverageSyncType);

                                        if (isStrictMode) dumpTextWriter.WriteLine("          AverageType:        {0}", (int)wp.AverageType);
                                        else dumpTextWriter.WriteLine("          AverageType:        {0}", wp.AverageType);

                                        if (isStrictMode) dumpTextWriter.WriteLine("          DataSize:           {0}", (int)wp.DataSize);
                                        else dumpTextWriter.WriteLine("          DataSize:           {0}", wp.DataSize);

                                        if (isStrictMode) dumpTextWriter.WriteLine("          DataType:           {0}", (int)wp.DataType);
                                        else dumpTextWriter.WriteLine("          DataType:           {0}", wp.DataType);

                                        // Dt is written in the default text form in both modes;
                                        // only enum fields switch on isStrictMode.
                                        dumpTextWriter.WriteLine("          Dt:                 {0}", wp.Dt);

                                        if (isStrictMode) dumpTextWriter.WriteLine("          ParameterValueType: {0}", (int)wp.ParameterValueType);
                                        else dumpTextWriter.WriteLine("          ParameterValueType: {0}", wp.ParameterValueType);

                                        if (isStrictMode) dumpTextWriter.WriteLine("          SignalType:         {0}", (int)wp.SignalType);
                                        else dumpTextWriter.WriteLine("          SignalType:         {0}", wp.SignalType);

                                        if (isStrictMode) dumpTextWriter.WriteLine("          UnitType:           {0}", (int)wp.UnitType);
                                        else dumpTextWriter.WriteLine("          UnitType:           {0}", wp.UnitType);

                                        // Validity is read from the wave measurement, not from wp,
                                        // but it is printed inside the properties block, so it
                                        // appears only when properties are present.
                                        if (isStrictMode) dumpTextWriter.WriteLine("          ValidityDataType:   {0}", (int)wave.Validity);
                                        else dumpTextWriter.WriteLine("          ValidityDataType:   {0}", wave.Validity);

                                        // A blank line separates the wave's own settings from its
                                        // spectrum settings. The spectrum settings stay at the
                                        // same indent and are marked by the Spectrum. prefix
                                        // instead of a nested heading.
                                        dumpTextWriter.WriteLine();
                                        
                                        // The spectrum's identification and averaging settings are
                                        // read through wp.Spectrum each time. In this block
                                        // HighFrequency is written before LowFrequency, the
                                        // reverse of the MinFreq/MaxFreq order above.
                                        dumpTextWriter.WriteLine("          Spectrum.Identifier:         {0}", wp.Spectrum.Identifier);
                                        dumpTextWriter.WriteLine("          Spectrum.OrderNumer:         {0}", wp.Spectrum.OrderNumer);
                                        dumpTextWriter.WriteLine("          Spectrum.Name:              \'{0}\'", wp.Spectrum.Name);
                                        dumpTextWriter.WriteLine("          Spectrum.Comments:          \'{0}\'", wp.Spectrum.Comments);
                                        dumpTextWriter.WriteLine("          Spectrum.AverageNumber:      {0}", wp.Spectrum.AverageNumber);

                                        if (isStrictMode) dumpTextWriter.WriteLine("          Spectrum.AverageSyncType:    {0}", (int)wp.Spectrum.AverageSyncType);
                                        else dumpTextWriter.WriteLine("          Spectrum.AverageSyncType:    {0}", wp.Spectrum.AverageSyncType);

                                        if (isStrictMode) dumpTextWriter.WriteLine("          Spectrum.AverageType:        {0}", (int)wp.Spectrum.AverageType);
                                        else dumpTextWriter.WriteLine("          Spectrum.AverageType:        {0}", wp.Spectrum.AverageType);

                                        if (isStrictMode) dumpTextWriter.WriteLine("          Spectrum.DataSize:           {0}", (int)wp.Spectrum.DataSize);
                                        else dumpTextWriter.WriteLine("          Spectrum.DataSize:           {0}", wp.Spectrum.DataSize);

                                        if (isStrictMode) dumpTextWriter.WriteLine("          Spectrum.DataType:           {0}", (int)wp.Spectrum.DataType);
                                        else dumpTextWriter.WriteLine("          Spectrum.DataType:           {0}", wp.Spectrum.DataType);

                                        dumpTextWriter.WriteLine("          Spectrum.HighFrequency:      {0}", wp.Spectrum.HighFrequency);
                                        dumpTextWriter.WriteLine("          Spectrum.LowFrequency:       {0}", wp.Spectrum.LowFrequency);
                                        dumpTextWriter.WriteLine("          Spectrum.Lines:              {0}", wp.Spectrum.Lines);
                                        dumpTextWriter.WriteLine("          Spectrum.OverlapValue:       {0}", wp.Spectrum.OverlapValue);

                                        if (isStrictMode) dumpTextWriter.WriteLine("          Spectrum.ParameterValueType: {0}", (int)wp.Spectrum.ParameterValueType);
                                        else dumpTextWriter.WriteLine("          Spectrum.ParameterValueType: {0}", wp.Spectrum.ParameterValueType);

                                        if (isStrictMode) dumpTextWriter.WriteLine("          Spectrum.UnitType:           {0}", (int)wp.Spectrum.UnitType);
                                        else dumpTextWriter.WriteLine("          Spectrum.UnitType:           {0}", wp.Spectrum.UnitType);

                                        if (isStrictMode) dumpTextWriter.WriteLine("          Spectrum.WindowType:         {0}", (int)wp.Spectrum.WindowType);
                                        else dumpTextWriter.WriteLine("          Spectrum.WindowType:         {0}", wp.Spectrum.WindowType);


                                        dumpTextWriter.WriteLine();
                                    }

                                    // The sample data is optional. When it is null, neither A, B
                                    // nor the sample rows are printed, but the synchronous waves
                                    // below are still checked.
                                    IWaveData wd = wave.Data;
                                    if (wd != null)
                                    {
                                        dumpTextWriter.WriteLine("        Data");
                                        dumpTextWriter.WriteLine("          A: {0}", wd.A);
                                        dumpTextWriter.WriteLine("          B: {0}", wd.B);
                                        dumpTextWriter.WriteLine();

                                        #region Сброс информации о значениях Astd волны

                                        // Samples are printed as rows of elemViewCount values
                                        // under the AsFloat heading. Each row starts with a
                                        // 12-space indent and each value ends with "; ", including
                                        // the last value in the row.
                                        dumpTextWriter.WriteLine("          AsFloat");
                                        // This constant sets only this block's row width. The
                                        // envelope and synchronous wave blocks declare their own
                                        // copies, so changing one leaves the others as they are.
                                        int elemViewCount = 10;
                                        // One builder holds a single row at a time and is cleared
                                        // after each row is written. The 512-character initial
                                        // capacity covers a typical row: 12 + 10 × (8 + 2) = 112
                                        // characters. Longer rows simply make it grow.
                                        System.Text.StringBuilder sb = new System.Text.StringBuilder(512);

                                        // AsFloat must not be null. An empty array writes no rows,
                                        // only the heading and the closing blank line.
                                        float[] adata = wd.AsFloat;
                                        // The outer loop steps by elemViewCount. With 23 samples,
                                        // ii takes the values 0, 10 and 20, giving rows of 10, 10
                                        // and 3 values.
                                        for (int ii = 0; ii < adata.Length; ii += elemViewCount)
                                        {
                                            sb.Append("            ");
                                            // adata.Length - ii is the number of values still
                                            // unprinted. Math.Min keeps the last, partial row from
                                            // reading past the end: for 23 samples at ii = 20 it
                                            // limits jj to 0..2.
                                            for (int jj = 0; jj < Math.Min(elemViewCount, adata.Length - ii); jj++)
                                            {
                                                // {0,8:G5} right-aligns each value in at least 8
                                                // characters with 5 significant digits. 3.1415927f
                                                // becomes "  3.1416", while 123456.7f becomes
                                                // "1.2346E+05", which is longer than 8 and breaks
                                                // the column alignment. string.Format without a
                                                // provider uses the current culture's decimal
                                                // separator.
                                                string ch = string.Format("{0,8:G5}", adata[ii + jj]);
                                                sb.Append(ch + "; ");
                                            }
                                            dumpTextWriter.WriteLine(sb.ToString());
                                            // Remove(0, Length) empties the builder but keeps its
                                            // capacity. Without it every new row would also repeat
                                            // all the earlier rows' values.
                                            sb.Remove(0, sb.Length);
                                        }

                                        dumpTextWriter.WriteLine();

                                        #endregion Сброс информации о значениях Astd волны
                                    }

                                    #region Сброс информации синхроВолн

                                    // The synchronous waves are optional. Null skips the section;
                                    // an empty array writes nothing. Their headers use the same
                                    // 6-space indent as the Wave heading, so in the text they sit
                                    // beside it rather than under it.
                                    ISynchroWave[] swx = wave.SynchroWaves;
                                    if (swx != null)
                                    {
                                        // A single builder serves every synchronous wave of this
                                        // signal. Reusing it works only because each row clears it
                                        // right after being written.
                                        System.Text.StringBuilder sb = new System.Text.StringBuilder(512);
                                        for (int ii = 0; ii < swx.Length; ii++)
                                        {
                                            dumpTextWriter.WriteLine("      SynchroWaves[{0}]", ii);
                                            dumpTextWriter.WriteLine("        TachoChannelNumber: {0}", swx[ii].TachoChannelNumber);
                                            // The Data heading is written before the null check. A
                                            // synchronous wave without data therefore leaves a
                                            // bare Data line with nothing under it and no closing
                                            // blank line.
                                            dumpTextWriter.WriteLine("        Data");
                                            ISynchroWaveData sd = swx[ii].Data;
                                            if (sd != null)
                                            {
                                                // Resolution is written raw before the value rows.
                                                dumpTextWriter.WriteLine("          Resolution: {0}", sd.Resolution);
                                                dumpTextWriter.WriteLine("          Values");

                                                int elemViewCount = 10;
                                                // The values are unsigned integers. {0,8:G} prints
                                                // them as plain decimal digits right-aligned in 8
                                                // characters, so 1234 becomes "    1234". A value
                                                // with more than 8 digits widens its column.
                                                uint[] adata = sd.Values;
                                                // Chunking works as for the float samples: 15 values
                                                // give one row of 10 and one of 5.
                                                for (int jj = 0; jj < adata.Length; jj += elemViewCount)
                                                {
                                                    sb.Append("            ");
                                                    for (int mm = 0; mm < Math.Min(elemViewCount, adata.Length - jj); mm++)
                                                    {
                                                        string ch = string.Format("{0,8:G}", adata[jj + mm]);
                                                        sb.Append(ch + "; ");
                                                    }
                                                    dumpTextWriter.WriteLine(sb.ToString());
                                                    sb.Remove(0, sb.Length);
                                                }

                                                // This blank line is written only when data was
                                                // present, after all of its value rows.
                                                dumpTextWriter.WriteLine();
                                            }
                                        }
                                    }

                                    #endregion Сброс информации синхроВолн

                                }

                                #endregion  Сброс информации о Wave, ...

                                #region Сброс информации о Envelope, ...

                                // The envelope section has the same layout as the wave section,
                                // with the same as-cast gate. It adds envelope-spectrum settings
                                // and pass-band filters, and its data and synchronous waves are
                                // read from the envelope object.
                                IEnvelope envelope = vpcd[k].Signal as IEnvelope;
                                if (envelope != null)
                                {
                                    dumpTextWriter.WriteLine("      Envelope");

                                    dumpTextWriter.WriteLine("        MeasurementTime: {0}", envelope.MeasurementTime);
                                    dumpTextWriter.WriteLine("        MinValue:        {0}", envelope.MinValue);
                                    dumpTextWriter.WriteLine("        MaxValue:        {0}", envelope.MaxValue);
                                    dumpTextWriter.WriteLine();

                                    // EnvelopeProperties is optional. When it is present,
                                    // ep.EnvelopeSpectrum and each filter returned by GetFilter
                                    // are used without null checks, so they must exist or the dump
                                    // ends with false.
                                    EnvelopeProperties ep = envelope.Properties;
                                    if (ep != null)
                                    {
                                        dumpTextWriter.WriteLine("        Properties");
                                        dumpTextWriter.WriteLine("          Identifier:         {0}", ep.Identifier);
                                        dumpTextWriter.WriteLine("          OrderNumer:         {0}", ep.OrderNumer);
                                        dumpTextWriter.WriteLine("          Name:              \'{0}\'", ep.Name);
                                        dumpTextWriter.WriteLine("          Comments:          \'{0}\'", ep.Comments);
                                        // As in the wave block, MinFreq and MaxFreq print
                                        // LowFrequency and HighFrequency, and Validity comes from
                                        // the envelope measurement rather than from ep.
                                        dumpTextWriter.WriteLine("          Samples:            {0}", ep.Samples);
                                        dumpTextWriter.WriteLine("          MinFreq:            {0}", ep.LowFrequency);
                                        dumpTextWriter.WriteLine("          MaxFreq:            {0}", ep.HighFrequency);
                                        dumpTextWriter.WriteLine("          AverageAttenuation: {0}", ep.AverageAttenuation);
                                        dumpTextWriter.WriteLine("          AverageNumber:      {0}", ep.AverageNumber);

                                        if (isStrictMode) dumpTextWriter.WriteLine("          AverageSyncType:    {0}", (int)ep.AverageSyncType);
                                        else dumpTextWriter.WriteLine("          AverageSyncType:    {0}", ep.AverageSyncType);

                                        if (isStrictMode) dumpTextWriter.WriteLine("          AverageType:        {0}", (int)ep.AverageType);
                                        else dumpTextWriter.WriteLine("          AverageType:        {0}", ep.AverageType);

                                        if (isStrictMode) dumpTextWriter.WriteLine("          DataSize:           {0}", (int)ep.DataSize);
                                        else dumpTextWriter.WriteLine("          DataSize:           {0}", ep.DataSize);

                                        if (isStrictMode) dumpTextWriter.WriteLine("          DataType:           {0}", (int)ep.DataType);
                                        else dumpTextWriter.WriteLine("          DataType:           {0}", ep.DataType);

                                        if (isStrictMode) dumpTextWriter.WriteLine("          ParameterValueType: {0}", (int)ep.ParameterValueType);
                                        else dumpTextWriter.WriteLine("          ParameterValueType: {0}", ep.ParameterValueType);

                                        if (isStrictMode) dumpTextWriter.WriteLine("          SignalType:         {0}", (int)ep.SignalType);
                                        else dumpTextWriter.WriteLine("          SignalType:         {0}", ep.SignalType);

                                        if (isStrictMode) dumpTextWriter.WriteLine("          UnitType:           {0}", (int)ep.UnitType);
                                        else dumpTextWriter.WriteLine("          UnitType:           {0}", ep.UnitType);

                                        if (isStrictMode) dumpTextWriter.WriteLine("          ValidityDataType:   {0}", (int)envelope.Validity);
                                        else dumpTextWriter.WriteLine("          ValidityDataType:   {0}", envelope.Validity);


                                        // A blank line separates the envelope's own settings from
                                        // the EnvelopeSpectrum.-prefixed settings and the filter
                                        // list.
                                        dumpTextWriter.WriteLine();

                                        // All envelope-spectrum lines are read through
                                        // ep.EnvelopeSpectrum and follow the same field order as
                                        // the wave's Spectrum block, HighFrequency first and then
                                        // LowFrequency.
                                        dumpTextWriter.WriteLine("          EnvelopeSpectrum.Identifier:         {0}", ep.EnvelopeSpectrum.Identifier);
                                        dumpTextWriter.WriteLine("          EnvelopeSpectrum.OrderNumer:         {0}", ep.EnvelopeSpectrum.OrderNumer);
                                        dumpTextWriter.WriteLine("          EnvelopeSpectrum.Name:              \'{0}\'", ep.EnvelopeSpectrum.Name);
                                        dumpTextWriter.WriteLine("          EnvelopeSpectrum.Comments:          \'{0}\'", ep.EnvelopeSpectrum.Comments);
                                        dumpTextWriter.WriteLine("          EnvelopeSpectrum.AverageNumber:      {0}", ep.EnvelopeSpectrum.AverageNumber);

                                        if (isStrictMode) dumpTextWriter.WriteLine("          EnvelopeSpectrum.AverageSyncType:    {0}", (int)ep.EnvelopeSpectrum.AverageSyncType);
                                        else dumpTextWriter.WriteLine("          EnvelopeSpectrum.AverageSyncType:    {0}", ep.EnvelopeSpectrum.AverageSyncType);

                                        if (isStrictMode) dumpTextWriter.WriteLine("          EnvelopeSpectrum.AverageType:        {0}", (int)ep.EnvelopeSpectrum.AverageType);
                                        else dumpTextWriter.WriteLine("          EnvelopeSpectrum.AverageType:        {0}", ep.EnvelopeSpectrum.AverageType);

                                        if (isStrictMode) dumpTextWriter.WriteLine("          EnvelopeSpectrum.DataSize:           {0}", (int)ep.EnvelopeSpectrum.DataSize);
                                        else dumpTextWriter.WriteLine("          EnvelopeSpectrum.DataSize:           {0}", ep.EnvelopeSpectrum.DataSize);

                                        if (isStrictMode) dumpTextWriter.WriteLine("          EnvelopeSpectrum.DataType:           {0}", (int)ep.EnvelopeSpectrum.DataType);
                                        else dumpTextWriter.WriteLine("          EnvelopeSpectrum.DataType:           {0}", ep.EnvelopeSpectrum.DataType);

                                        dumpTextWriter.WriteLine("          EnvelopeSpectrum.HighFrequency:      {0}", ep.EnvelopeSpectrum.HighFrequency);
                                        dumpTextWriter.WriteLine("          EnvelopeSpectrum.LowFrequency:       {0}", ep.EnvelopeSpectrum.LowFrequency);
                                        dumpTextWriter.WriteLine("          EnvelopeSpectrum.Lines:              {0}", ep.EnvelopeSpectrum.Lines);
                                        dumpTextWriter.WriteLine("          EnvelopeSpectrum.OverlapValue:       {0}", ep.EnvelopeSpectrum.OverlapValue);

                                        if (isStrictMode) dumpTextWriter.WriteLine("          EnvelopeSpectrum.ParameterValueType: {0}", (int)ep.EnvelopeSpectrum.ParameterValueType);
                                        else dumpTextWriter.WriteLine("          EnvelopeSpectrum.ParameterValueType: {0}", ep.EnvelopeSpectrum.ParameterValueType);

                                        if (isStrictMode) dumpTextWriter.WriteLine("          EnvelopeSpectrum.UnitType:           {0}", (int)ep.EnvelopeSpectrum.UnitType);
                                        else dumpTextWriter.WriteLine("          EnvelopeSpectrum.UnitType:           {0}", ep.EnvelopeSpectrum.UnitType);

                                        if (isStrictMode) dumpTextWriter.WriteLine("          EnvelopeSpectrum.WindowType:         {0}", (int)ep.EnvelopeSpectrum.WindowType);
                                        else dumpTextWriter.WriteLine("          EnvelopeSpectrum.WindowType:         {0}", ep.EnvelopeSpectrum.WindowType);


                                        if (isStrictMode) dumpTextWriter.WriteLine("          FiltersCount:         {0}", ep.FiltersCount);
                                        else dumpTextWriter.WriteLine("          FiltersCount:         {0}", ep.FiltersCount);
                                        // Filters are fetched by index from 0 to FiltersCount - 1.
                                        // A count of zero or less writes only the FiltersCount
                                        // line and no PassBand lines.
                                        for (int filti = 0; filti < ep.FiltersCount; filti++)
                                        {
                                            PassBand pbm = ep.GetFilter(filti);
                                            // Labels are numbered from 1 while indices start at 0.
                                            // With FiltersCount = 2, GetFilter(0) and GetFilter(1)
                                            // print as PassBand1 and PassBand2.
                                            dumpTextWriter.WriteLine("          PassBand{0}.LowFrequency:            {1}", filti + 1, pbm.LowFrequency);
                                            dumpTextWriter.WriteLine("          PassBand{0}.HighFrequency:            {1}", filti + 1, pbm.HighFrequency);
                                        }
                                        dumpTextWriter.WriteLine();
                                    }

                                    // The envelope's sample data is printed exactly like the wave
                                    // samples. It is a separate local because each wd, sb and
                                    // adata is scoped to its own block.
                                    IWaveData wd = envelope.Data;
                                    if (wd != null)
                                    {
                                        dumpTextWriter.WriteLine("        Data");
                                        dumpTextWriter.WriteLine("          A: {0}", wd.A);
                                        dumpTextWriter.WriteLine("          B: {0}", wd.B);
                                        dumpTextWriter.WriteLine();

                                        #region Сброс информации о значениях Astd волны

                                        // This is the same 10-per-row layout and {0,8:G5} format
                                        // as the wave samples. Both copies must be changed
                                        // together for the two sections to stay alike.
                                        dumpTextWriter.WriteLine("          AsFloat");
                                        int elemViewCount = 10;
                                        System.Text.StringBuilder sb = new System.Text.StringBuilder(512);

                                        float[] adata = wd.AsFloat;
                                        // Example: 7 envelope samples make one row, since ii = 0
                                        // and Math.Min(10, 7) limits the inner loop to 7 values.
                                        for (int ii = 0; ii < adata.Length; ii += elemViewCount)
                                        {
                                            sb.Append("            ");
                                            for (int jj = 0; jj < Math.Min(elemViewCount, adata.Length - ii); jj++)
                                            {
                                                string ch = string.Format("{0,8:G5}", adata[ii + jj]);
                                                sb.Append(ch + "; ");
                                            }
                                            dumpTextWriter.WriteLine(sb.ToString());
                                            // The builder is cleared after each row for the same
                                            // reason as in the wave block; otherwise rows would
                                            // pile up.
                                            sb.Remove(0, sb.Length);
                                        }

                                        dumpTextWriter.WriteLine();

                                        #endregion Сброс информации о значениях Astd волны
                                    }

                                    #region Сброс информации синхроВолн

                                    // The synchronous waves here are taken from the envelope.
                                    ISynchroWave[] swx = envelope.SynchroWaves;
                                    if (swx != null)
                                    {
                                        // This builder is separate from the one used for the
                                        // wave's synchronous waves and is shared only across this
                                        // envelope's synchronous waves, cleared after each row.
                                        System.Text.StringBuilder sb = new System.Text.StringBuilder(512);
                                        for (int ii = 0; ii < swx.Length; ii++)
                                        {
                                            dumpTextWriter.WriteLine("      SynchroWaves[{0}]", ii);
                                            dumpTextWriter.WriteLine("        TachoChannelNumber: {0}", swx[ii].TachoChannelNumber);
                                            // As in the wave block, the Data heading comes before
                                            // the null check on the synchronous wave data.
                                            dumpTextWriter.WriteLine("        Data");
                                            ISynchroWaveData sd = swx[ii].Data;
                                            if (sd != null)
                                            {
                                                dumpTextWriter.WriteLine("          Resolution: {0}", sd.Resolution);
                                                dumpTextWriter.WriteLine("          Values");

                                                int elemViewCount = 10;
                                                uint[] adata = sd.Values;
                                                for (int jj = 0; jj < adata.Length; jj += elemViewCount)
                                                {
                                                    sb.Append("            ");
                                                    for (int mm = 0; mm < Math.Min(elemViewCount, adata.Length - jj); mm++)
                                                    {
                                                        string ch = string.Format("{0,8:G}", adata[jj + mm]);
                                                        sb.Append(ch + "; ");
                                                    }
                                                    dumpTextWriter.WriteLine(sb.ToString());
                                                    sb.Remove(0, sb.Length);
                                                }

                                                dumpTextWriter.WriteLine();
                                            }
                                        }
                                    }

                                    #endregion Сброс информации синхроВолн

                                }

                                #endregion  Сброс информации о Envelope, ...

                                #region Сброс информации о Bands, ...

                                // Bands are optional. A null array skips both the band entries and
                                // the trailing blank line. Each element and its Properties must be
                                // non-null, because BandType is read from them to pick the branch.
                                IBandData[] bands = vpcd[k].Signal.Bands;
                                if (bands != null)
                                {
                                    for (int ii = 0; ii < bands.Length; ii++)
                                    {
                                        // Each band is dispatched on its BandType: Absolute, the
                                        // two relative-to-speed kinds, or Remainder. A band of any
                                        // other type writes nothing. The remaining bands keep
                                        // their array indices, so headings can skip numbers, for
                                        // example Bands[0] followed by Bands[2].
                                        if (bands[ii].Properties.BandType == BandTypes.Absolute)
                                        {
                                            IBandData band = bands[ii];

                                            // Absolute bands print their own measured value.
                                            // Relative bands print a tacho channel and an optional
                                            // phase instead of a value.
                                            dumpTextWriter.WriteLine("      Bands[{0}] (Absolute)", ii);
                                            dumpTextWriter.WriteLine("        MeasurementTime: {0}", band.MeasurementTime);
                                            dumpTextWriter.WriteLine("        Value:           {0}", band.Value);
                                            dumpTextWriter.WriteLine();

                                            BandProperties bp = band.Properties;
                                            if (bp != null)
                                            {
                                                dumpTextWriter.WriteLine("        BandProperties");
                                                dumpTextWriter.WriteLine("          Identifier:         {0}", bp.Identifier);
                                                dumpTextWriter.WriteLine("          OrderNumer:         {0}", bp.OrderNumer);
                                                dumpTextWriter.WriteLine("          Name:              \'{0}\'", bp.Name);
                                                dumpTextWriter.WriteLine("          Comments:          \'{0}\'", bp.Comments);

                                                // BandType is repeated inside the properties even
                                                // though the heading already says Absolute. In
                                                // strict mode it appears as the integer the branch
                                                // test compared against.
                                                if (isStrictMode) dumpTextWriter.WriteLine("          BandType:           {0}", (int)bp.BandType);
                                                else dumpTextWriter.WriteLine("          BandType:           {0}", bp.BandType);

                                                if (isStrictMode) dumpTextWriter.WriteLine("          DataType:           {0}", (int)bp.DataType);
                                                else dumpTextWriter.WriteLine("          DataType:           {0}", bp.DataType);

                                                if (isStrictMode) dumpTextWriter.WriteLine("          DataSize:           {0}", (int)bp.DataSize);
                                                else dumpTextWriter.WriteLine("          DataSize:           {0}", bp.DataSize);

                                                if (isStrictMode) dumpTextWriter.WriteLine("          ParameterValueType: {0}", (int)bp.ParameterValueType);
                                                else dumpTextWriter.WriteLine("          ParameterValueType: {0}", bp.ParameterValueType);

                                                if (isStrictMode) dumpTextWriter.WriteLine("          UnitType:           {0}", (int)bp.UnitType);
                                                else dumpTextWriter.WriteLine("          UnitType:           {0}", bp.UnitType);

                                                // Validity comes from the band measurement, and the
                                                // range is written after it, with HighBandRange
                                                // before LowBandRange.
                                                if (isStrictMode) dumpTextWriter.WriteLine("          ValidityDataType:   {0}", (int)band.Validity);
                                                else dumpTextWriter.WriteLine("          ValidityDataType:   {0}", band.Validity);

                                                dumpTextWriter.WriteLine("          HighBandRange:      {0}", bp.HighBandRange);
                                                dumpTextWriter.WriteLine("          LowBandRange:       {0}", bp.LowBandRange);

                                            }

                                            // This blank line closes every absolute band entry,
                                            // whether or not BandProperties was printed.
                                            dumpTextWriter.WriteLine();
                                        }
                                        else if ((bands[ii].Properties.BandType == BandTypes.RelativeToSpeed) || (bands[ii].Properties.BandType == BandTypes.RelativeToSpeed2))
                                        {
                                            // RelativeToSpeed and RelativeToSpeed2 share this
                                            // branch. Such a band must implement
                                            // IRelativeBandData; otherwise the cast yields null
                                            // and the next line throws, ending the dump with
                                            // false. Both kinds get the (Relative) heading, and
                                            // only the BandType line inside the properties tells
                                            // them apart.
                                            IRelativeBandData band = bands[ii] as IRelativeBandData;

                                            dumpTextWriter.WriteLine("      Bands[{0}] (Relative)", ii);
                                            dumpTextWriter.WriteLine("        MeasurementTime:    {0}", band.MeasurementTime);
                                            // TachoChannelNumber names the tacho channel whose
                                            // speed this band is relative to. It is printed raw.
                                            dumpTextWriter.WriteLine("        TachoChannelNumber: {0}", band.TachoChannelNumber);
                                            dumpTextWriter.WriteLine();

                                            // The relative-specific settings come from
                                            // RelProperties, not from the Properties used for
                                            // dispatch. That is where Multiplier comes from,
                                            // alongside the range fields.
                                            RelBandProperties rbp = band.RelProperties;
                                            if (rbp != null)
                                            {
                                                dumpTextWriter.WriteLine("        Properties");
                                                dumpTextWriter.WriteLine("          Identifier:         {0}", rbp.Identifier);
                                                dumpTextWriter.WriteLine("          OrderNumer:         {0}", rbp.OrderNumer);
                                                dumpTextWriter.WriteLine("          Name:              \'{0}\'", rbp.Name);
                                                dumpTextWriter.WriteLine("          Comments:          \'{0}\'", rbp.Comments);

                                                if (isStrictMode) dumpTextWriter.WriteLine("          BandType:           {0}", (int)rbp.BandType);
                                                else dumpTextWriter.WriteLine("          BandType:           {0}", rbp.BandType);

                                                if (isStrictMode) dumpTextWriter.WriteLine("          DataType:           {0}", (int)rbp.DataType);
                                                else dumpTextWriter.WriteLine("          DataType:           {0}", rbp.DataType);

                                                if (isStrictMode) dumpTextWriter.WriteLine("          DataSize:           {0}", (int)rbp.DataSize);
                                                else dumpTextWriter.WriteLine("          DataSize:           {0}", rbp.DataSize);

                                                if (isStrictMode) dumpTextWriter.WriteLine("          ParameterValueType: {0}", (int)rbp.ParameterValueType);
                                                else dumpTextWriter.WriteLine("          ParameterValueType: {0}", rbp.ParameterValueType);

                                                if (isStrictMode) dumpTextWriter.WriteLine("          UnitType:           {0}", (int)rbp.UnitType);
                                                else dumpTextWriter.WriteLine("          UnitType:           {0}", rbp.UnitType);

                                                if (isStrictMode) dumpTextWriter.WriteLine("          ValidityDataType:   {0}", (int)band.Validity);
                                                else dumpTextWriter.WriteLine("          ValidityDataType:   {0}", band.Validity);

                                                dumpTextWriter.WriteLine("          HighBandRange:      {0}", rbp.HighBandRange);
                                                dumpTextWriter.WriteLine("          LowBandRange:       {0}", rbp.LowBandRange);

                                                dumpTextWriter.WriteLine("          Multiplier:         {0}", rbp.Multiplier);

                                                dumpTextWriter.WriteLine();
                                            }

                                            // The phase is an optional calculated parameter
                                            // attached to the relative band, printed two spaces
                                            // deeper than the band fields. Its Validity line goes
                                            // through default formatting in either mode, unlike
                                            // the strict-switched lines inside its properties.
                                            ICalcParameterData phase = band.Phase;
                                            if (phase != null)
                                            {
                                                dumpTextWriter.WriteLine("        Phase");
                                                dumpTextWriter.WriteLine("          MeasurementTime: {0}", phase.MeasurementTime);
                                                dumpTextWriter.WriteLine("          Value:           {0}", phase.Value);
                                                dumpTextWriter.WriteLine("          Validity:        {0}", phase.Validity);
                                                dumpTextWriter.WriteLine();

                                                // The phase's properties block lists the same fields
                                                // as a channel's calculated parameter, in a slightly
                                                // different order: ParameterValueType, UnitType,
                                                // DataSize, DataType.
                                                ParameterProperties pp = phase.Properties;
                                                if (pp != null)
                                                {
                                                    dumpTextWriter.WriteLine("          Properties");
                                                    dumpTextWriter.WriteLine("            Identifier:         {0}", pp.Identifier);
                                                    dumpTextWriter.WriteLine("            OrderNumer:         {0}", pp.OrderNumer);

                                                    if (isStrictMode) dumpTextWriter.WriteLine("            ParameterValueType: {0}", (int)pp.ParameterValueType);
                                                    else dumpTextWriter.WriteLine("            ParameterValueType: {0}", pp.ParameterValueType);

                                                    if (isStrictMode) dumpTextWriter.WriteLine("            UnitType:           {0}", (int)pp.UnitType);
                                                    else dumpTextWriter.WriteLine("            UnitType:           {0}", pp.UnitType);

                                                    if (isStrictMode) dumpTextWriter.WriteLine("            DataSize:           {0}", (int)pp.DataSize);
                                                    else dumpTextWriter.WriteLine("            DataSize:           {0}", pp.DataSize);

                                                    if (isStrictMode) dumpTextWriter.WriteLine("            DataType:           {0}", (int)pp.DataType);
                                                    else dumpTextWriter.WriteLine("            DataType:           {0}", pp.DataType);

                                                    dumpTextWriter.WriteLine("            Name:              \'{0}\'", pp.Name);
                                                    dumpTextWriter.WriteLine("            Comments:          \'{0}\'", pp.Comments);
                                                }

                                                // The blank line after the phase is written whether
                                                // or not its properties were present.
                                                dumpTextWriter.WriteLine();
                                            }
                                        }
                                        else if (bands[ii].Properties.BandType == BandTypes.Remainder)
                                        {
                                            // A Remainder band must implement IRemainderBandData
                                            // or the next line throws. Its Bands array holds the
                                            // relative bands it is defined against, and each of
                                            // them is listed after the remainder's own range.
                                            IRemainderBandData band = bands[ii] as IRemainderBandData;
                                            IRelativeBandProperties[] bandRelProp = band.Bands;

                                            // Remainder bands use a Remainder heading instead of
                                            // Bands, but the index is still the position in the
                                            // channel's band array.
                                            dumpTextWriter.WriteLine("      Remainder[{0}]", ii);

                                            // Only the frequency range of the remainder band is
                                            // printed, and it is read through band.Properties, the
                                            // same object used to choose this branch.
                                            dumpTextWriter.WriteLine("          HighBandRange:      {0}", band.Properties.HighBandRange);
                                            dumpTextWriter.WriteLine("          LowBandRange:       {0}", band.Properties.LowBandRange);

                                            dumpTextWriter.WriteLine();

                                            // Each referenced relative band is numbered from 0
                                            // within this remainder. Its heading and a blank line
                                            // come first, even when its properties are null.
                                            for (int jj = 0; jj < bandRelProp.Length; jj++)
                                            {
                                                dumpTextWriter.WriteLine("      RelBands[{0}]", jj);
                                                dumpTextWriter.WriteLine();

                                                // Only the band type, range and multiplier are
                                                // printed from RelProperties. The tacho channel
                                                // number is read from the relative band entry
                                                // itself.
                                                RelBandProperties rbp = bandRelProp[jj].RelProperties;
                                                if (rbp != null)
                                                {
                                                    dumpTextWriter.WriteLine("        Properties");

                                                    if (isStrictMode) dumpTextWriter.WriteLine("          BandType:           {0}", (int)rbp.BandType);
                                                    else dumpTextWriter.WriteLine("          BandType:           {0}", rbp.BandType);

                                                    dumpTextWriter.WriteLine("          HighBandRange:      {0}", rbp.HighBandRange);
                                                    dumpTextWriter.WriteLine("          LowBandRange:       {0}", rbp.LowBandRange);

                                                    dumpTextWriter.WriteLine("          Multiplier:       {0}", rbp.Multiplier);

                                                    if (isStrictMode) dumpTextWriter.WriteLine("          TachoChannelNumber:       {0}", bandRelProp[jj].TachoChannelNumber);
                                                    else dumpTextWriter.WriteLine("          TachoChannelNumber:       {0}", bandRelProp[jj].TachoChannelNumber);
                                                }

                                                dumpTextWriter.WriteLine();
                                            }
                                        }
                                    }

                                    // One blank line closes the whole band list of a channel,
                                    // separating it from the next VibroChannels header.
                                    dumpTextWriter.WriteLine();
                                }

                                #endregion  Сброс информации о Bands, ...
                            }

                            #endregion Сброс виброканалов
                        }

                        #region Измерения в ТАХОТОЧКАХ

                        // Tacho points are written after all vibration points of the same
                        // inspection. A null TachoPoints array throws and ends the dump with
                        // false.
                        IInspTachoPointData[] tpd = m_Inspections[i].TachoPoints;
                        for (int j = 0; j < tpd.Length; j++)
                        {
                            dumpTextWriter.WriteLine("  TachoPoints[{0}]", j);
                            dumpTextWriter.WriteLine("    MeasurementTime: {0}", tpd[j].MeasurementTime);
                            dumpTextWriter.WriteLine();

                            #region Info по измерению: MachinePoint

                            // The machine and model point blocks use the same layout as for
                            // vibration points, including the Number label that prints
                            // PointOrderNumber in the model point block.
                            MachinePoint mptp = tpd[j].MachinePoint;
                            if (mptp != null)
                            {
                                dumpTextWriter.WriteLine("    MachinePoint");
                                dumpTextWriter.WriteLine("      Identifier: {0}", mptp.Identifier);
                                dumpTextWriter.WriteLine("      Number:     {0}", mptp.Number);
                                dumpTextWriter.WriteLine("      OrderNumer: {0}", mptp.OrderNumer);
                                dumpTextWriter.WriteLine("      Name:      \'{0}\'", mptp.Name);
                                dumpTextWriter.WriteLine("      Comments:  \'{0}\'", mptp.Comments);
                                dumpTextWriter.WriteLine();
                            }

                            #endregion Info по измерению: MachinePoint

                            #region Info по измерению: ModelPointProperties

                            ModelPointProperties mpptp = tpd[j].ModelPoint;
                            if (mpptp != null)
                            {
                                dumpTextWriter.WriteLine("    ModelPointProperties");
                                dumpTextWriter.WriteLine("      Identifier: {0}", mpptp.Identifier);
                                dumpTextWriter.WriteLine("      OrderNumer: {0}", mpptp.OrderNumer);
                                dumpTextWriter.WriteLine("      Number:     {0}", mpptp.PointOrderNumber);
                                dumpTextWriter.WriteLine("      Name:      \'{0}\'", mpptp.Name);
                                dumpTextWriter.WriteLine("      Comments:  \'{0}\'", mpptp.Comments);
                                dumpTextWriter.WriteLine("      Suffix:    \'{0}\'", mpptp.Suffix);
                                dumpTextWriter.WriteLine();
                            }

                            #endregion Info по измерению: ModelPointProperties

                            #region TachoChannelData

                            // The tacho channel data has no null check. Its heading is always
                            // written, and a null value throws on the next line, ending the dump
                            // with false.
                            IParameterChannelData ev = tpd[j].TachoChannelData;
                            dumpTextWriter.WriteLine("    TachoChannel");

                            // Both FloatValue and IntValue are written no matter what IsFloatValue
                            // says, together with the MinInt/MaxInt range.
                            dumpTextWriter.WriteLine("      ChannelNumber:   {0}", ev.ChannelNumber);
                            dumpTextWriter.WriteLine("      MeasurementTime: {0}", ev.MeasurementTime);
                            dumpTextWriter.WriteLine("      FloatValue:      {0}", ev.FloatValue);
                            dumpTextWriter.WriteLine("      IntValue:        {0}", ev.IntValue);
                            dumpTextWriter.WriteLine("      MinInt:          {0}", ev.MinInt);
                            dumpTextWriter.WriteLine("      MaxInt:          {0}", ev.MaxInt);
                            dumpTextWriter.WriteLine("      IsFloatValue:    {0}", ev.IsFloatValue);

                            // Validity uses the strict switch like the enum fields, and a blank
                            // line then separates the measured values from the optional properties
                            // block.
                            if (isStrictMode) dumpTextWriter.WriteLine("      Validity:        {0}", (int)ev.Validity);
                            else dumpTextWriter.WriteLine("      Validity:        {0}", ev.Validity);

                            dumpTextWriter.WriteLine();

                            // The parameter properties are optional. Their block prints
                            // identification, the type fields switched by mode, and the quoted
                            // name and comment.
                            ParameterProperties pp = ev.Properties;
                            if (pp != null)
                            {
                                dumpTextWriter.WriteLine("      Properties");
                                dumpTextWriter.WriteLine("        Identifier:         {0}", pp.Identifier);
                                dumpTextWriter.WriteLine("        OrderNumer:         {0}", pp.OrderNumer);

                                if (isStrictMode) dumpTextWriter.WriteLine("        ParameterValueType: {0}", (int)pp.ParameterValueType);
                                else dumpTextWriter.WriteLine("        ParameterValueType: {0}", pp.ParameterValueType);

                                if (isStrictMode) dumpTextWriter.WriteLine("        UnitType:           {0}", (int)pp.UnitType);
                                else dumpTextWriter.WriteLine("        UnitType:           {0}", pp.UnitType);

                                if (isStrictMode) dumpTextWriter.WriteLine("        DataSize:           {0}", (int)pp.DataSize);
                                else dumpTextWriter.WriteLine("        DataSize:           {0}", pp.DataSize);

                                if (isStrictMode) dumpTextWriter.WriteLine("        DataType:           {0}", (int)pp.DataType);
                                else dumpTextWriter.WriteLine("        DataType:           {0}", pp.DataType);

                                dumpTextWriter.WriteLine("        Name:              \'{0}\'", pp.Name);
                                dumpTextWriter.WriteLine("        Comments:          \'{0}\'", pp.Comments);
                                dumpTextWriter.WriteLine();
                            }

                            #endregion TachoChannelData
                        }

                        #endregion Измерения в ТАХОТОЧКАХ

                        #region Измерения в СЛУЖЕБНЫХ ТОЧКАХ (ACU POINTS)

                        // SAU points come last within each inspection. Their layout matches tacho
                        // points, except for the SauPoints/SauChannel headings and no blank line
                        // between Validity and Properties.
                        IInspSAUPointData[] spd = m_Inspections[i].SAUPoints;
                        for (int j = 0; j < spd.Length; j++)
                        {
                            dumpTextWriter.WriteLine("  SauPoints[{0}]", j);
                            dumpTextWriter.WriteLine("    MeasurementTime: {0}", spd[j].MeasurementTime);
                            dumpTextWriter.WriteLine();

                            #region Info по измерению: MachinePoint

                            // The SAU machine point block is the same as the vibration and tacho
                            // versions and is skipped entirely when null.
                            MachinePoint mpsp = spd[j].MachinePoint;
                            if (mpsp != null)
                            {
                                dumpTextWriter.WriteLine("    MachinePoint");
                                dumpTextWriter.WriteLine("      Identifier: {0}", mpsp.Identifier);
                                dumpTextWriter.WriteLine("      Number:     {0}", mpsp.Number);
                                dumpTextWriter.WriteLine("      OrderNumer: {0}", mpsp.OrderNumer);
                                dumpTextWriter.WriteLine("      Name:      \'{0}\'", mpsp.Name);
                                dumpTextWriter.WriteLine("      Comments:  \'{0}\'", mpsp.Comments);
                                dumpTextWriter.WriteLine();
                            }

                            #endregion Info по измерению: MachinePoint

                            #region Info по измерению: ModelPointProperties

                            // The SAU model point block is likewise identical, with
                            // PointOrderNumber under the Number label.
                            ModelPointProperties mppsp = spd[j].ModelPoint;
                            if (mppsp != null)
                            {
                                dumpTextWriter.WriteLine("    ModelPointProperties");
                                dumpTextWriter.WriteLine("      Identifier: {0}", mppsp.Identifier);
                                dumpTextWriter.WriteLine("      OrderNumer: {0}", mppsp.OrderNumer);
                                dumpTextWriter.WriteLine("      Number:     {0}", mppsp.PointOrderNumber);
                                dumpTextWriter.WriteLine("      Name:      \'{0}\'", mppsp.Name);
                                dumpTextWriter.WriteLine("      Comments:  \'{0}\'", mppsp.Comments);
                                dumpTextWriter.WriteLine("      Suffix:    \'{0}\'", mppsp.Suffix);
                                dumpTextWriter.WriteLine();
                            }

                            #endregion Info по измерению: ModelPointProperties

                            #region SAUChannelData

                            // SAUChannelData is used without a null check, so every SAU point
                            // needs channel data or the dump stops with false.
                            IParameterChannelData sauc = spd[j].SAUChannelData;
                            dumpTextWriter.WriteLine("    SauChannel");

                            dumpTextWriter.WriteLine("      ChannelNumber:   {0}", sauc.ChannelNumber);
                            dumpTextWriter.WriteLine("      MeasurementTime: {0}", sauc.MeasurementTime);
                            dumpTextWriter.WriteLine("      FloatValue:      {0}", sauc.FloatValue);
                            dumpTextWriter.WriteLine("      IntValue:        {0}", sauc.IntValue);
                            dumpTextWriter.WriteLine("      MinInt:          {0}", sauc.MinInt);
                            dumpTextWriter.WriteLine("      MaxInt:          {0}", sauc.MaxInt);
                            dumpTextWriter.WriteLine("      IsFloatValue:    {0}", sauc.IsFloatValue);

                            // Strict mode writes Validity as its integer value; otherwise it is
                            // written as the member name.
                            if (isStrictMode) dumpTextWriter.WriteLine("      Validity:        {0}", (int)sauc.Validity);
                            else dumpTextWriter.WriteLine("      Validity:        {0}", sauc.Validity);

                            // The SAU channel properties print the same fields in the same order
                            // as the tacho channel properties.
                            ParameterProperties pp = sauc.Properties;
                            if (pp != null)
                            {
                                dumpTextWriter.WriteLine("      Properties");
                                dumpTextWriter.WriteLine("        Identifier:         {0}", pp.Identifier);
                                dumpTextWriter.WriteLine("        OrderNumer:         {0}", pp.OrderNumer);

                                if (isStrictMode) dumpTextWriter.WriteLine("        ParameterValueType: {0}", (int)pp.ParameterValueType);
                                else dumpTextWriter.WriteLine("        ParameterValueType: {0}", pp.ParameterValueType);

                                if (isStrictMode) dumpTextWriter.WriteLine("        UnitType:           {0}", (int)pp.UnitType);
                                else dumpTextWriter.WriteLine("        UnitType:           {0}", pp.UnitType);

                                if (isStrictMode) dumpTextWriter.WriteLine("        DataSize:           {0}", (int)pp.DataSize);
                                else dumpTextWriter.WriteLine("        DataSize:           {0}", pp.DataSize);

                                if (isStrictMode) dumpTextWriter.WriteLine("        DataType:           {0}", (int)pp.DataType);
                                else dumpTextWriter.WriteLine("        DataType:           {0}", pp.DataType);

                                dumpTextWriter.WriteLine("        Name:              \'{0}\'", pp.Name);
                                dumpTextWriter.WriteLine("        Comments:          \'{0}\'", pp.Comments);
                                dumpTextWriter.WriteLine();
                            }

                            #endregion SAUChannelData
                        }

                        #endregion Измерения в СЛУЖЕБНЫХ ТОЧКАХ (ACU POINTS)
                    }
                }
            }
            catch (Exception exc)
            {
                // Only the exception's Message is kept; its type and stack trace are dropped. This
                // also catches failures of the writer itself, such as writing to a closed writer.
                errMsg = exc.Message;
                retVal = false;
            }

            // The result is true only when every line was written without an exception. Empty
            // inspection data still counts as success.
            return retVal;
        } 
        #endregion        
	}
}
