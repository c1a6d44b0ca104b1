/*
 * Loads, saves and deletes service workers in tblServWorker and manages the PWD value used for
 * worker login. Each instance method either opens its own context or transaction and delegates to
 * an overload that takes a DataContext. GeneratePin repeats random draws until IsPwdUnique accepts
 * one. WorkerLogin resolves a PWD to a worker ID and loads that worker. The class also reads a
 * worker's last finish time from the work records and fills a worker report of work records joined
 * to items and orders, filtered by TimeTo.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using FO.Data;

namespace FO.Module_Serv
{
	public class DataManagerServWorker : DataManager
	{
		#region Load

		public void LoadServWorker(EntityServWorker ds, int id)
		{
			RunInDataContext(ctx => { LoadServWorker(ctx, ds, id); });
		}

		public static void LoadServWorker(DataContext ctx, EntityServWorker ds, int id)
		{
			ctx.LoadEntityTable(ds.TableWorker, ds.TableWorker.colServWorkerID, id);
		}

		#endregion
				
		#region Save

		public void SaveServWorker(EntityServWorker ds)
		{
			RunInDataContextTransaction(ctx => { SaveServWorker(ctx, ds); });
		}

		public void SaveServWorker(DataContext ctx, EntityServWorker ds)
		{
			this.UpdateServWorker(ds, ctx);
		}

		public void DeleteTechOrder(EntityServWorker ds)
		{
			RunInDataContextTransaction(ctx =>
			{
				// DeleteTechOrder deletes the worker entity row; UpdateServWorker then writes the
				// deletion in the same transaction.
				ds.TableWorker.EntityRow.Delete();
				this.UpdateServWorker(ds, ctx);
			});
		}
		
		
		public void UpdateServWorker(EntityServWorker ds, DataContext ctx)
		{
			this.UpdateEntityTable(ds.TableWorker, ds.TableWorker.colServWorkerID,
				ctx.Conn, ctx.Trans, false);
		}

		#endregion
		
		
		public bool IsPwdUnique(string pwd, int workerId)
		{
			return RunInDataContextReturnValue(ctx =>  { return IsPwdUnique(ctx, pwd, workerId); } );
		}
		
		public bool IsPwdUnique(DataContext ctx, string pwd, int workerId)
		{
			// The worker's own row is excluded, so keeping the current PWD still counts as unique.
			int count = ctx.RunSqlGetScalar<int>("SELECT COUNT(*) FROM tblServWorker WHERE PWD=@PWD AND ServWorkerID <> @WID",
				CommandParam.String("@PWD", pwd),
				CommandParam.Int("@WID", workerId));
			
			return count == 0;
		}

		//.......................................................................................................
		public EntityServWorker WorkerLogin(string pwd)
		{		
			int workerId = RunInDataContextReturnValue(ctx =>
			{
				return ctx.RunSqlGetScalar<int>("SELECT TOP 1 ServWorkerID FROM tblServWorker WHERE PWD=@PWD", CommandParam.String("@PWD", pwd));
			});

			// A result of 0 is treated as no worker with this PWD.
			if (workerId == 0)
				return null;

            EntityServWorker ds = new EntityServWorker();
            // The entity is loaded in a separate call, outside the context used for the lookup
            // above.
            ds.LoadEntity(workerId); 
			
			if (!ds.IsLoaded)
				return null;
			else
				return ds;
		}

		public DateTime? GetLastWorkFinishTime(int workerID)
		{
			DateTime? lastTime = RunInDataContextReturnValue(ctx => 
				{
					// Only records with positive Hours count; the newest TimeTo among them is
					// returned.
					return ctx.RunSqlGetScalar<DateTime?>("SELECT TOP 1 TimeTo FROM tblServOrderWorkRecord WHERE WorkerID=@WID AND Hours > 0 ORDER BY TimeTo DESC",
						CommandParam.Int("@WID", workerID));
				});

			return lastTime;
		}
			
			
		public string GeneratePin(int workerId, int length)
		{
			// The alphabet has 34 characters; the digit 0 and the letter o are not in it.
			string chars = "123456789abcdefghijklmnprqstuvwxyz";
			
			int nSec = 0;
			bool isUnique = true;
			string pin = string.Empty;
			
			// One generator serves every attempt, and all uniqueness queries run in a single
			// context.
			using (RandomNumberGenerator rnd = RandomNumberGenerator.Create())
			{
				RunInDataContext(ctx =>
				             {
				             	do
				             	{
				             		pin = string.Empty;
				             		// At most 500 draws: on the 501st pass the loop breaks with
				             		// pin reset to empty, so the caller then gets an empty string.
				             		if ((++nSec) > 500)
				             			break;
				             		
				             		pin = _genPin(chars, rnd, length);
				             		isUnique = IsPwdUnique(ctx, pin, workerId);
				             	}
				             	while (!isUnique);
				             });
			}
			
			
			
			return pin;
		}
		
		private string _genPin(string chars, RandomNumberGenerator rnd, int length)
		{
			char[] pin = new char[length];
			byte[] buf = new byte[4];

			for(int i = 0; i < length; i++)
			{
				rnd.GetBytes(buf);
				// Four random bytes are read as a uint and reduced modulo 34. For example, 100 %
				// 34 = 32 picks 'y'. A length of 0 gives an empty string.
				int nChar = (int)(BitConverter.ToUInt32(buf, 0) % (uint)chars.Length);
				pin[i] = chars[nChar];
			}
			
			return new string(pin);
		}
		
		/// <summary>
		/// Nalogovanie
		/// </summary>
		/// <param name="ds"></param>
		public void LoadWorkerReport(EntityServWorkerReport ds)
		{
			// Column names that the joined tables share are qualified with their table alias, and
			// two are renamed with AS so the result columns match TableDetail.
			string fields = DataUtility.CreateFieldString(ds.TableDetail, "", ", ", false, false, true, true, true);
			fields = fields.Replace("ServOrderWorkItemID", "WR.ServOrderWorkItemID")
				.Replace("IsNA", "WR.IsNA")
				.Replace("ServOrderID", "O.ServOrderID")
				.Replace("ServOrderName", "O.Subject AS ServOrderName")
				.Replace("WorkItemName", "WI.Name AS WorkItemName");

			// The filter works on TimeTo; its SQL is appended only when IsFilter, but its
			// parameters are always added below.
			FromToDataFilter flt = new FromToDataFilter("TimeTo");
			flt.From = ds.From;
			flt.To = ds.To;

			string sql = string.Format(
				"SELECT {0} FROM tblServOrderWorkRecord WR INNER JOIN (tblServOrderWorkItem WI INNER JOIN tblServOrder O ON O.ServOrderID=WI.ServOrderID) ON WI.ServOrderWorkItemID=WR.ServOrderWorkItemID WHERE WorkerID=@WID",
				fields);

			if (flt.IsFilter)
				sql += flt.Sql;

			List<CommandParam> prms = new List<CommandParam>();
			prms.Add(CommandParam.Int("@WID", ds.WorkerID));
			prms.AddRange(flt.GetParams());


			RunInDataContext(ctx =>
			 {
			 	ctx.FillTable(sql, ds.TableDetail, prms.ToArray());
			 });

		}
	}
}
