using System;
using System.Collections.Generic;
using System.Data;

namespace FO.Data
{
    /// <summary>
    /// A business entity: a data set of entity tables with its own New / Load / Save / Copy /
    /// Delete, validation (column errors and BusinessErrors, resource keys) and recalculation
    /// suspension.
    /// </summary>
    public abstract class EntityDataSet : DataSet
    {
        int _suspendRecalc;

        protected EntityDataSet()
        {
            BusinessErrors = new List<string>();
        }

        /// <summary>Errors of the whole entity (resource keys), filled by Validate.</summary>
        public List<string> BusinessErrors { get; private set; }

        public bool SuspendedRecalc
        {
            get { return _suspendRecalc > 0; }
        }

        /// <summary>The first entity table has a row read from the database.</summary>
        public bool IsLoaded
        {
            get
            {
                foreach (DataTable t in Tables)
                {
                    EntityDataTable et = t as EntityDataTable;
                    if (et != null)
                        return et.IsLoaded;
                }
                return false;
            }
        }

        public virtual void NewEntity()
        {
            throw new NotSupportedException();
        }


        public virtual EntityDataSet CopyEntity()
        {
            throw new NotSupportedException();
        }


        public virtual void LoadEntity(int id)
        {
            throw new NotSupportedException();
        }


        public virtual void SaveEntity()
        {
            throw new NotSupportedException();
        }


        public virtual void DeleteEntity()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Deletes the entity unless something still refers to it; then usings names those
        /// references (null when the entity was deleted).
        /// </summary>
        public virtual void DeleteEntity(out string[] usings)
        {
            usings = null;
            DeleteEntity();
        }

        /// <summary>
        /// Clears the errors and checks the period columns of the entity tables; subclasses add
        /// their rules and call their tables' Validate.
        /// </summary>
        public virtual void Validate()
        {
            BusinessErrors.Clear();
            foreach (DataTable t in Tables)
                foreach (DataRow r in t.Rows)
                    r.ClearErrors();
            foreach (DataTable t in Tables)
            {
                EntityDataTable et = t as EntityDataTable;
                if (et != null)
                    et.ValidatePeriod();
            }
        }

        /// <summary>Runs the action with the tables' recalculations suspended.</summary>
        public void RunWithSupenedRecalc(Action action)
        {
            _suspendRecalc++;
            try
            {
                action();
            }
            finally
            {
                _suspendRecalc--;
            }
        }
    }
}
