namespace SeaPort
{
    //для вывода в текстбокс
    internal delegate void TextBoxAppend();

    /// <summary>
    /// Takes no arguments; used only to signal the end of a run.
    /// </summary>
    internal delegate void End();

    internal delegate void TextBoxAway();

    internal delegate void Test();

    //загрузка изобр. корабля
    internal delegate void ImageHandlingShipDelegate(object sp);


    //удал. изобр. корабля
    internal delegate void RemoveFlowShipImageDelegate(object index);

    /// <summary>
    /// The index arrives as object, so each handler must cast it to the type it expects.
    /// </summary>
    internal delegate void RemoveContainerShipImageDelegate(object index);

    internal delegate void RemoveLiquidShipImageDelegate(object index);

}
