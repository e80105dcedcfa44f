using System;
using System.Runtime.InteropServices;

namespace Zenledor.ApfTrendView
{
    #region Enums

    /// <summary>
    /// Перечисление видимых режимов работы програмы визуализации трендов.
    /// </summary>
    internal enum ApftvoView
    {
        /// <summary>Тренды отображаются в зависимости от времени.</summary>
        ParameterDependenceFromTimeView,
        /// <summary>Тренды отображаются в зависимости от частоты.</summary>
        ParameterDependenceFromFreqView,
        /// <summary>Стационарный трек.</summary>
        StationaryTrackView,
        /// <summary>Динамический трек.</summary>
        DynamicTrackView
    }

    /// <summary>
    /// Вспомогательные перечисление, определяющие множество типов моделей.
    /// </summary>
    internal enum ApftvoModelType
    {
        /// <summary>
        /// Неопределённый тип модели, которая либо не известно что из себя
        /// представляет, либо оно не входит во множество допустимых типов.
        /// </summary>
        Unknown = 0,
        /// <summary>Модель начального свойства.</summary>
        InitProp,
        /// <summary>Модель конфигурации.</summary>
        Configuration,
        /// <summary>
        /// Модель, содержащая настраиваемые пользователем значения свойств, которые
        /// относятся к конкретному устройству (вывода изображения), т.е. они могут
        /// отличаться, например, для экрана и печатающего устройства.
        /// </summary>
        DevUserProp,
        /// <summary>Модель видимых пользователем свойств.</summary>
        UserProp,
        /// <summary>Модель видимых разработчиком свойств.</summary>
        ViewProp,
        /// <summary>Модель данных.</summary>
        Data
    }

    /// <summary>
    /// Стиль пера.
    /// </summary>
    [ComVisible(true), Guid("A3D978B2-6146-4c25-8ABD-4339C8F3BAE8")]
    public enum ApftvoPenStyle : int
    {
        /// <summary>Сплошная линия.</summary>
        Solid = 0,

        /// <summary>
        /// Линия, состоящая из повторения штриха и пробела фиксированной
        /// длины, например длина штриха может быть равной длине нескольких
        /// пикселей.
        /// </summary>
        Dash = 1,

        /// <summary>
        /// Линия, состоящая из чередования штрихов и пробелов точечной длины.
        /// </summary>
        Dot = 2,

        /// <summary>
        /// Линия, состоящая из чередования фиксированных штрихов и одиночных
        /// пробелов.
        /// </summary>
        DashDot = 3,

        /// <summary>
        /// Линия, состоящая из чередования одного фиксированного штриха и двух
        /// точечных, разделяемых одиночными пробелами.
        /// </summary>
        DashDotDot = 4
    }

    /// <summary>
    /// Стиль кнопок и текста на них, кнопок панели управления визуализацией трендов.
    /// </summary>
    [ComVisible(true), Guid("5285D78D-601F-48a4-A96C-04E29901CE76")]
    public enum ApftvoButtonTextStyle : int
    {
        /// <summary>Нет текста.</summary>
        None = 0,

        /// <summary>Правый от иконки.</summary>
        Right = 1,

        /// <summary>Нижний от иконки.</summary>
        Bottom = 2
    }

    /// <summary>
    /// Единица измерения частоты.
    /// </summary>
    [ComVisible(true), Guid("20273CAD-2AB5-4fd4-A666-95D4BCAEA381")]
    public enum ApftvoFrequencyUnits : int
    {
        /// <summary>Герцы.</summary>
        Hz = 0,
        /// <summary>Оборотов за минуту.</summary>
        rpm = 1
    }

    #endregion


    #region Delegates

    /// <summary>
    /// При помощи делегата описывается метод,
    /// ассоциируемый с событием, которое происходит при изменении интервала
    /// времени, в течении которого регистрируются данные.
    /// </summary>
    /// <param name="e">Параметры события.</param>
    [ComVisible(true), Guid("A17C104F-9DAD-4d7d-ACBA-553D3EB88153")]
    public delegate void ApftvoCurrentTimeRangeChangedDelegate(ApftvoCurrentTimeRangeChangedEventArgs e);

    /// <summary>
    /// При помощи делегата описывается метод,
    /// ассоциируемый с событием, которое происходит при изменении моментального
    /// положения курсора.
    /// </summary>
    /// <param name="e">Параметры события.</param>
    [ComVisible(true), Guid("681B8242-7800-42f5-88D9-8CBB745AE634")]
    public delegate void ApftvoCursorPositionChangedDelegate(ApftvoCursorPositionChangedEventArgs e);

    /// <summary>
    /// При помощи делегата описывается метод, ассоциируемый с событием
    /// изменения положения курсора в программе визуализации трендов.
    /// </summary>
    /// <param name="sender">Источник события.</param>
    /// <param name="e">Параметры события.</param>
    public delegate void Apftvo_TrendsViewCursorPositionChangedDelegate(object sender, TrendsViewCursorPositionChangedEventArgs e);

    /// <summary>
    /// При помощи делегата описывается метод, ассоциируемый с событием
    /// открытия представления в программе визуализации трендов.
    /// </summary>
    /// <param name="sender">Источник события.</param>
    /// <param name="e">Параметры события.</param>
    public delegate void Apftvo_TrendsViewOpenViewDelegate(object sender, TrendsViewOpenViewEventArgs e);

    #endregion
}
