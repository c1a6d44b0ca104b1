/*
 * Sets a new validity date on many person qualifications of one type at once. LoadPeopleQual fills
 * the shared table for a qualification type. SetValidTo writes a date into every selected row.
 * SaveValidTo sends each modified row to the data layer inside a single RunInDataContext call.
 * Each row is routed by its licence qualification ID: a nonzero value prolongs a licence
 * qualification, and zero prolongs an expert qualification.
 */
using System;
using System.Linq;
using System.Data;
using FO.Data;

namespace FO.Module_Accounts
{
    public class PeopleQualBulkEdit
    {
        int _qualificationTypeID = 0;

        public PeopleQualBulkEditTable TablePeopleQual { get; set; }

        public PeopleQualBulkEdit()
        {
            this.TablePeopleQual = new PeopleQualBulkEditTable();
        }

        public void LoadPeopleQual(int qualificationTypeID)
        {
            // Clearing first keeps rows from an earlier qualification type out of the new result.
            this.TablePeopleQual.Clear();
            _qualificationTypeID = qualificationTypeID;
            DataManagerPeople dm = new DataManagerPeople();
            dm.LoadPeopleQualBulkEditTable(this.TablePeopleQual, _qualificationTypeID);
        }

        public void SetValidTo(DateTime validTo)
        {
            // Only rows whose IsSel converts to true are changed. The column defaults to true, so
            // rows start selected.
            var rows = this.TablePeopleQual.AsEnumerable().Where(r => r.ConvertField<bool>(this.TablePeopleQual.colIsSel));
            foreach (DataRow r in rows)
            {
                r[this.TablePeopleQual.colValidTo] = validTo;
            }
        }

        public void SaveValidTo()
        {
            // The query is lazy and is evaluated inside the context callback, after the data
            // context exists.
            var rows = this.TablePeopleQual.AsEnumerable().Where(r => r.RowState == DataRowState.Modified);
            DataManagerPeople dm = new DataManagerPeople();
            dm.RunInDataContext((ctx) =>
            {
                foreach (DataRow r in rows)
                {
                    int licenseToQualificationID = r.ConvertField<int>(this.TablePeopleQual.colLicenseToQualificationID);
                    int peopleToExpertnessID = r.ConvertField<int>(this.TablePeopleQual.colPeopleToExpertnessID);
                    DateTime validTo = r.ConvertField<DateTime>(this.TablePeopleQual.colValidTo);
                    // A licence qualification ID of zero means the row has no licence link, so
                    // PeopleToExpertnessID is used instead.
                    if (licenseToQualificationID!=0) {
                        DataManagerPeople.ProlongLicenseQualification(ctx, licenseToQualificationID, validTo);
                    } else {
                        DataManagerPeople.ProlongExpertQualification(ctx, peopleToExpertnessID, validTo);
                    }
                    r[this.TablePeopleQual.colValidTo] = validTo;
                }
            });
        }
    }
}
