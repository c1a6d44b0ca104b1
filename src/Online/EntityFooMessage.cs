using System.Data;
using FO.Data;
using FO.Module_Lists;
using FO.FileStore;


namespace FO.Online
{
  /// <summary>
  /// Сообщение
  /// </summary>
	public class EntityFooMessage : EntityDataSet
	{
    private FooMessageTable _tblMessage = new FooMessageTable();
    /// <summary>
    /// Attachments are stored in a shared table under the "fooMessages" category and linked by
    /// MasterRecordID.
    /// </summary>
    private FO.FileStore.TableFileAttachment _tblAttachment = new FO.FileStore.TableFileAttachment("fooMessages");

    private DataManagerFooMessage _dm = new DataManagerFooMessage();


    public EntityFooMessage() : base()
    {
      Tables.Add(_tblMessage);
      Tables.Add(_tblAttachment);

      // Each attachment row's MasterRecordID must match a FooMessageID in the message table.
      Relations.Add("MessageToAttachments", _tblMessage.colFooMessageID, _tblAttachment.colMasterRecordID);
    }


    /// <summary>
    /// Сообщение (запись)
    /// </summary>
    public FooMessageTable TableMessage { get { return _tblMessage; } }

    /// <summary>
    /// Вложения к сообщению
    /// </summary>
    public FO.FileStore.TableFileAttachment TableAttachments { get { return _tblAttachment; } }

    /// <summary>
    /// Создает и заполняет новую сущность
    /// </summary>
    public override void NewEntity()
    {
      Clear();
      _tblMessage.NewRecord();
    }

    /// <summary>
    /// Копирует сущность и возвращает ее
    /// </summary>
    public override EntityDataSet CopyEntity()
    {
      EntityFooMessage newEnt = new EntityFooMessage();
      // NewEntity runs first so the copy gets a fresh record and a new ID. Fields marked Copy =
      // false, such as IsChangeForFoo, keep their new-record defaults.
      newEnt.NewEntity();

      newEnt.TableMessage.CopyFromEntityTable(TableMessage);
      newEnt.TableAttachments.CopyInTo(TableAttachments);

      return newEnt;
    }

    /// <summary>
    /// Заполняет сущность по указанному идентификатору
    /// </summary>
    public override void LoadEntity(int id)
    {
      Clear();
      _dm.LoadMessage(this, id);
    }

    /// <summary>
    /// Сохраняет сущность в БД
    /// </summary>
    public override void SaveEntity()
    {
      _dm.SaveMessage(this);
      // The message is reloaded after saving so the entity picks up the ID and values assigned by
      // the database.
      LoadEntity(_tblMessage.colFooMessageID.GetValue<int>());
    }

    /// <summary>
    /// Удаляет сущность из БД
    /// </summary>
    public override void DeleteEntity()
    {
      _dm.DeleteMessage(this);
    }
	}
}
