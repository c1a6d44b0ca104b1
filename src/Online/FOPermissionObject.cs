using System.Collections.Generic;

namespace FO.Online
{
  /// <summary>
  /// This is a fixed set of permission objects. ObjectID values have gaps and must stay unique, and
  /// List returns them in declaration order.
  /// </summary>
  public class FOPermissionObject
  {
    /// <summary>
    /// Календарь
    /// </summary>
    public static readonly FOPermissionObject Calendar =
      new FOPermissionObject() { ObjectID = 1, Key = "foPermission_Calendar" };

    /// <summary>
    /// Событие по типу СТО
    /// </summary>
    public static readonly FOPermissionObject GenericEvent =
      new FOPermissionObject() { ObjectID = 2, Key = "foPermission_GenericEvent" };

    /// <summary>
    /// Сообщения AirService
    /// </summary>
    public static readonly FOPermissionObject Messages =
      new FOPermissionObject() { ObjectID = 10, Key = "foPermission_Messages" };

    /// <summary>
    /// Владелец воздушных судов
    /// </summary>
    public static readonly FOPermissionObject OwnerAirplanes =
      new FOPermissionObject() { ObjectID = 100, Key = "foPermission_OwnerAirplanes" };

    /// <summary>
    /// Эксплуатант воздушных судов
    /// </summary>
    public static readonly FOPermissionObject OperatorAirplanes =
      new FOPermissionObject() { ObjectID = 110, Key = "foPermission_OperatorAirplanes" };

    /// <summary>
    /// ОТО воздушных судов
    /// </summary>
    public static readonly FOPermissionObject ServiceAirplanes =
      new FOPermissionObject() { ObjectID = 120, Key = "foPermission_ServiceAirplanes" };

    /// <summary>
    /// Управление техническим состоянием воздушных судов
    /// </summary>
    public static readonly FOPermissionObject CAMOAirplanes =
      new FOPermissionObject() { ObjectID = 130, Key = "foPermission_CAMOAirplanes" };

    /// <summary>
    /// Ордер с возможностью работы с подборкой запчастей
    /// </summary>
    public static readonly FOPermissionObject Orders =
      new FOPermissionObject() { ObjectID = 140, Key = "foPermission_Orders" };

    /// <summary>
    /// Технический бортжурнал
    /// </summary>
    public static readonly FOPermissionObject TechnicalLogbook =
      new FOPermissionObject() { ObjectID = 150, Key = "foPermission_Tlb" };

    /// <summary>
    /// This array must be declared after the static fields it lists. Static initializers run in
    /// textual order, so moving it above them would fill it with nulls.
    /// </summary>
    private static FOPermissionObject[] _array = new FOPermissionObject[] { Calendar, GenericEvent, Messages,
      OwnerAirplanes, OperatorAirplanes, ServiceAirplanes, CAMOAirplanes, Orders, TechnicalLogbook };


    /// <summary>
    /// Список
    /// </summary>
    public static IList<FOPermissionObject> List 
    {
      get
      {
        // The array itself is returned, so callers can replace its elements through the IList.
        return _array;
      }
    }

    /// <summary>
    /// Идентификатор объекта
    /// </summary>
    public int ObjectID { get; private set; }

    /// <summary>
    /// Ключ для получения текстового значения
    /// </summary>
    public string Key { get; private set; }
    
    /// <summary>
    /// Текстовое описание
    /// </summary>
    public string Description
    {
      get
      {
        string description = Utility.ResourcesUtility.GetGlobalString(Key);
        // If the resource has no text for the key, the key itself is shown instead.
        if (string.IsNullOrEmpty(description))
          description = Key;

        return description;
      }
    }
  }
}
