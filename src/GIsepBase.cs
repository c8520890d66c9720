/*
 * Reads and writes offence-record data for ISEP requests in the vas schema, using the Database
 * object and the server-context helpers this class uses unqualified. It finds an aifo for an
 * entity, first in szrvrob and then through the entity's ico in szrsosa, and reads a user's name
 * and login. Save methods insert each row of the dataset tables into ispsoso, ispsorg, ispspar,
 * ispssnk and ispsblk. Read methods list ispsreq requests and load one request with its child
 * segments. Public methods wrap private Trans_ methods. Passing newTransaction as true makes them
 * reinitialise the context, commit or roll back for saves, and disconnect in finally; nested calls
 * leave it false and run in the caller's transaction.
 */
using System;
using Telvovio.General;
using Telvovio.General.ApplicationServer;
using Telvovio.General.ApplicationInterface;

namespace Telvovio.Isep.Server
{
	using Telvovio.Isep.Interface;

	/// <summary>
	/// Server logic whose public methods come in pairs: a wrapper handling context, transaction and
	/// exception translation, and a Trans_ method doing the SQL work. Database, ServerContext,
	/// ReinitServerContext, Commit, Rollback, CondDbDisconnect, FillDataTable and
	/// GetUnexpectedException are used unqualified and are not declared here, so they come from a
	/// base type.
	/// </summary>
	public class GIsepBase : GIsepDbAppLogic, IGObject, IGIsepBase, Telvovio.General.GeneratedBy.GALServerGenerator482 {
		/// <summary>
		/// Returns the aifo for entity ixsEsu within the given ais and agenda. It first reads
		/// szrvrob directly. Only if that yields null or empty does it read the entity's ico from
		/// ginsesu (typ_esu 30), parse it as an integer and look it up in szrsosa with aktivita
		/// 100. If neither query fills the buffer, the empty or null value is returned as is.
		/// </summary>
		public GString VratAifo(GString ixsEsu, GInt32 ais, GString agenda)
		{
			// Single output buffer of length 24, bound as the target of both the szrvrob query and
			// the fallback szrsosa query, so whichever query fills it supplies the returned value.
			GString aifo = new GString(24);
			Database.SQL.SelectImmediate(
				"SELECT szrvrob.aifo " +
				" FROM vas.szrvrob szrvrob" +
				" WHERE " +
				" szrvrob.ixs_esu = ? and szrvrob.ais = ? and szrvrob.agenda = ? ",
				new IGDbType[] {ixsEsu, ais, agenda},
				new IGDbType[] {aifo}
			);
			// Kdyz neni v szrvrob osoba/firma v rijTavMPZ v systemu otevrene rizeni, zkusime ji najit v szrsosa v systemu szr
			if (aifo.IsNullOrEmpty)
			{
				// Buffer for the ico as text; length 14, read from ginsesu for the same ixsEsu.
				GString icoTxt = new GString(14);
				Database.SQL.SelectImmediate(@"
                    SELECT
                        ginsesu.ico 
                    FROM 
                        vas.ginsesu ginsesu
                    WHERE 
                        ginsesu.ixs_esu = ? AND
                        ginsesu.typ_esu = 30 ",
					new IGDbType[] {ixsEsu},
					new IGDbType[] {icoTxt});

				// Placeholder for the parsed ico; it is bound into the query only after TryParse
				// succeeds, so the initial 0 is never used as a key.
				int ico = 0;

				// Both conditions must hold for the szrsosa lookup: ico text present and numeric
				// after trimming. For example, " 12345678 " parses to 12345678, but text
				// containing letters fails TryParse and the fallback query is skipped, leaving
				// aifo empty.
				if (!icoTxt.IsNullOrEmpty)
					if (Int32.TryParse(icoTxt.BaseValue.Trim(), out ico))
					{
						// Filters szrsosa by the numeric ico plus the original ais and agenda, and
						// only rows with aktivita 100; the result is written into the same aifo
						// buffer.
						Database.SQL.SelectImmediate(@"
                            SELECT
                                szrsosa.aifo 
                            FROM 
                                vas.szrsosa szrsosa
                            WHERE 
                                szrsosa.ico = ? AND
                                szrsosa.ais = ? AND
                                szrsosa.agenda = ? AND
                                szrsosa.aktivita = 100 ",
							new IGDbType[] {(GInt32)ico, ais, agenda},
							new IGDbType[] {aifo}
						);
					}
			}

			// The value is whatever the last query wrote, so callers must check for null or empty
			// themselves.
			return aifo;
		}

		/// <summary>
		/// Looks up first name, surname and login for ixsZmp by joining ginszmp to ginsref on
		/// ixs_ref, and returns them through the three ref parameters.
		/// </summary>
		public void getUzivatelIsep(GString ixsZmp,
			ref GString jmeno,
			ref GString prijmeni,
			ref GString login)
		{
			// Fixed-length 254 buffers receive the raw column values before trimming.
			GString f_jmeno = new GString(254);
			GString f_prijmeni = new GString(254);
			GString f_login = new GString(254);

			Database.SQL.SelectImmediate(
				@"SELECT ginszmp.jmeno, ginszmp.prijmeni, ginsref.login_name 
                FROM 
                    vas.ginszmp ginszmp, vas.ginsref ginsref
                WHERE 
                    ginszmp.ixs_zmp = ? and ginszmp.ixs_ref = ginsref.ixs_ref ",
				new IGDbType[] {ixsZmp},
				new IGDbType[] {f_jmeno, f_prijmeni, f_login}
			);

			// Each ref parameter is replaced with a new GString built from the trimmed value,
			// rather than the buffers being handed back.
			jmeno = new GString(f_jmeno.BaseValueTrimmed);
			prijmeni = new GString(f_prijmeni.BaseValueTrimmed);
			login = new GString(f_login.BaseValueTrimmed);
		}

		#region Commit metody
		/// <summary>
		/// Saves every non-empty table of the dataset through Trans_Commit_UlozDataSet. With
		/// newTransaction false it neither commits nor rolls back, so the caller's transaction
		/// decides whether the inserts persist.
		/// </summary>
		public void UlozDataSet(Telvovio.Isep.Interface.GIsepDataSetDataSet ds,
								GString zpravaIsep = null,
								bool newTransaction = false )
		{
			try
			{
				// Context is reinitialised before any insert so that the commit below covers only
				// this call's work.
				if (newTransaction) ReinitServerContext();

				Trans_Commit_UlozDataSet(ds, zpravaIsep);

				if (newTransaction) Commit();
			}
			catch (GException)
			{
				// A GException is rolled back and rethrown unchanged so its code reaches the
				// caller.
				if (newTransaction) Rollback();
				throw;
			}
			catch (Exception e)
			{
				// Any other exception is rolled back and then replaced by whatever
				// GetUnexpectedException builds from it.
				if (newTransaction) Rollback();
				throw GetUnexpectedException(e);
			}
			finally
			{
				// Disconnect runs in finally, so it happens after commit, after rollback, and on
				// rethrow alike.
				if (newTransaction) CondDbDisconnect();
			}
		}

		/// <summary>
		/// Writes the tables in a fixed order: ispsoso, ispsorg, ispspar, ispssnk, ispsblk. Each
		/// call uses the public save method with the default newTransaction false, so all five
		/// share the one transaction. A non-null zpravaIsep is passed to every table and overrides
		/// each row's own value.
		/// </summary>
		private void Trans_Commit_UlozDataSet(Telvovio.Isep.Interface.GIsepDataSetDataSet ds,
											 GString zpravaIsep = null)
		{
			// An empty table is skipped entirely, so a dataset with, for example, only sanctions
			// inserts only into ispssnk.
			if (ds.Ispsoso.Count > 0)
			{
				UlozIspsoso(ds.Ispsoso, zpravaIsep);
			}
			if (ds.Ispsorg.Count > 0)
			{
				UlozIspsorg(ds.Ispsorg, zpravaIsep);
			}
			if (ds.Ispspar.Count > 0)
			{
				UlozIspspar( ds.Ispspar, zpravaIsep);
			}
			if( ds.Ispssnk.Count > 0 )
			{
				UlozIspssnk(ds.Ispssnk, zpravaIsep);
			}
			if (ds.Ispsblk.Count > 0)
			{
				UlozIspsblk(ds.Ispsblk, zpravaIsep);
			}
		}

		/// <summary>
		/// Přidá/aktualizuje blok s pozadavkem pro sadu (osobu)
		/// </summary>
		/// <param name="osoba">Row-struktura reprezentující dotaz pro sadu (osobu)</param>
		/// <param name="zpravaIsep"></param>
		/// <param name="newTransaction"></param>
        public void UlozIspsoso(Telvovio.Isep.Interface.GIsepDataSetDataSet.IspsosoDataTable osoba,
                                GString zpravaIsep = null,
								bool newTransaction = false)
		{
			try
			{
				// Same transaction pattern as UlozDataSet: reinit, commit or roll back, and
				// disconnect only when newTransaction is true.
				if (newTransaction) ReinitServerContext();

				Trans_Commit_UlozIspsoso(osoba, zpravaIsep);

				if (newTransaction) Commit();
			}
			catch (GException)
			{
				if (newTransaction) Rollback();
				throw;
			}
			catch (Exception e)
			{
				if (newTransaction) Rollback();
				throw GetUnexpectedException(e);
            }
            finally
            {
                if (newTransaction) CondDbDisconnect();
            }
        }

		/// <summary>
		/// Inserts one vas.ispsoso row per dataset row. Each insert is a separate statement, so a
		/// failure partway leaves earlier rows inserted until the surrounding transaction is rolled
		/// back.
		/// </summary>
		private void Trans_Commit_UlozIspsoso(Telvovio.Isep.Interface.GIsepDataSetDataSet.IspsosoDataTable osoba,
											GString zpravaIsep = null)
		{
			//pro sadu (osobu) mame samostatnou tabulku Ispsoso
			foreach ( Telvovio.Isep.Interface.GIsepDataSetDataSet.IspsosoRow row in osoba )
			{
				// A fresh builder per row keeps column values from one row out of the next insert.
				GInsertUpdateBuilder args = new GInsertUpdateBuilder();

				// When zpravaIsep is given, every inserted row is tied to that message whatever
				// row.zprava_isep holds; when null, the row's own value is used.
				if ( zpravaIsep != null )
				{
					args.Add("zprava_isep", zpravaIsep);
				}
				else
				{
					args.Add("zprava_isep", row.zprava_isep );
				}
				
				// poradi_oso is the person's order within the message; ispsorg, ispspar, ispssnk
				// and ispsblk rows carry the same value to point back to it.
				args.Add("poradi_oso", row.poradi_oso);
				args.Add("aifo", row.aifo);
				args.Add("jmeno", row.jmeno);
				args.Add("prijmeni", row.prijmeni);
				args.Add("rodne_prijmeni", row.rodne_prijmeni);
				args.Add("rodne_cislo", row.rodne_cislo);
				args.Add("datum_narozeni", row.datum_narozeni);
				args.Add("mist_narokrtxt", row.mist_narokrtxt);
				args.Add("mist_narokrkod", row.mist_narokrkod);
				args.Add("mist_nar_kod", row.mist_nar_kod);
				args.Add("mist_nar_txt", row.mist_nar_txt);
				args.Add("mist_narstkod", row.mist_narstkod);
				args.Add("mist_narsttxt", row.mist_narsttxt);
				args.Add("obc_stat_kod", row.obc_stat_kod);
				args.Add("obc_stat_txt", row.obc_stat_txt);
				args.Add("s_prav", row.s_prav);
				// The same insert also carries the ico, name and seat address columns, copied
				// straight from the row with no checks.
				args.Add("ico", row.ico);
				args.Add("nazev_osoby", row.nazev_osoby);
				args.Add("sidlo_obec", row.sidlo_obec);
				args.Add("sidlo_ulice", row.sidlo_ulice);
				args.Add("sidlo_cp", row.sidlo_cp);
				args.Add("sidlo_cor", row.sidlo_cor);
				args.Add("sidlo_cor_p", row.sidlo_cor_p);
				args.Add("sidlo_zip", row.sidlo_zip);
				args.Add("sidlo_psc", row.sidlo_psc);
				args.Add("sidlo_stat_kod", row.sidlo_stat_kod);
				args.Add("sidlo_stat_txt", row.sidlo_stat_txt);

				// AddDZ(100) is added to every insert made by this class's save methods, just
				// before RunInsert.
				args.AddDZ(100);

				// The column names added above must match vas.ispsoso, since the builder sends
				// them as given.
				args.RunInsert(Database, "vas.ispsoso", true);
			}
		}

		/// <summary>
		/// Přidá řízení(rizeni) do dataSetu pro dotaz
		/// </summary>
		/// <param name="rizeni">Rizeni, které se má přidat k dotazu</param>
		/// <param name="zpravaIsep"></param>
		/// <param name="newTransaction"></param>
        public void UlozIspsorg(Telvovio.Isep.Interface.GIsepDataSetDataSet.IspsorgDataTable rizeni, 
                                GString zpravaIsep = null, 
                                bool newTransaction = false )
		{
			try
			{
				// Same transaction wrapper as the other save methods.
				if (newTransaction) ReinitServerContext();

				Trans_Commit_UlozIspsorg(rizeni, zpravaIsep);

				if (newTransaction) Commit();
			}
			catch (GException)
			{
				if (newTransaction) Rollback();
				throw;
			}
			catch (Exception e)
			{
				if (newTransaction) Rollback();
				throw GetUnexpectedException(e);
            }
            finally
            {
                if (newTransaction) CondDbDisconnect();
            }
        }

		/// <param name="rizeni">Rizeni, které se má přidat k sadě (osobě)</param>
        /// <param name="zpravaIsep"></param>
		private void Trans_Commit_UlozIspsorg(Telvovio.Isep.Interface.GIsepDataSetDataSet.IspsorgDataTable rizeni, 
											 GString zpravaIsep = null)
		{
			
			// One vas.ispsorg insert per row, with the same zprava_isep override rule as the
			// person segment.
			foreach ( Telvovio.Isep.Interface.GIsepDataSetDataSet.IspsorgRow row in rizeni )
			{
				GInsertUpdateBuilder args = new GInsertUpdateBuilder();

				if (zpravaIsep != null)
				{
					args.Add("zprava_isep", zpravaIsep);
				}
				else
				{
					args.Add("zprava_isep", row.zprava_isep);
				}
				
				// poradi_oso links the proceeding to a person row, and poradi_org orders the
				// proceedings under that person.
				args.Add("poradi_oso", row.poradi_oso);
				args.Add("poradi_org", row.poradi_org);
				args.Add("typ_org_isep", row.typ_org_isep);
				args.Add("oznaceni", row.oznaceni);
				args.Add("sidlo", row.sidlo);
				args.Add("cj", row.cj);
				args.Add("dat_rozhodnuti", row.dat_rozhodnuti);
				args.Add("dat_prm", row.dat_prm);
				args.Add("ure_jmeno", row.ure_jmeno);
				args.Add("ure_prijmeni", row.ure_prijmeni);
				args.Add("ure_cislo", row.ure_cislo);
				args.Add("ure_funkce", row.ure_funkce);
				// A null zaplaceno is stored as GInt16 0, so this insert never passes a null for
				// that column.
				if(row.zaplaceno.IsNull) {
					args.Add("zaplaceno", new GInt16(0));
				} else {
					args.Add("zaplaceno", row.zaplaceno);
				}

				args.AddDZ(100);

				args.RunInsert(Database, "vas.ispsorg", true);
			}
		}

        /// <summary>
        /// Přidá/aktualizuje blok s pozadavkem pro paragraf
        /// </summary>
        /// <param name="paragrafy">Row-struktura reprezentující dotaz pro paragraf</param>
        /// <param name="zpravaIsep"></param>
        /// <param name="newTransaction"></param>
        public void UlozIspspar(Telvovio.Isep.Interface.GIsepDataSetDataSet.IspsparDataTable paragrafy,
                                GString zpravaIsep = null,
                                bool newTransaction = false)
        {
            try
            {
                // Same transaction wrapper as the other save methods.
                if (newTransaction) ReinitServerContext();

                Trans_Commit_UlozIspspar(paragrafy, zpravaIsep);

                if (newTransaction) Commit();
            }
            catch (GException)
            {
                if (newTransaction) Rollback();
                throw;
            }
            catch (Exception e)
            {
                if (newTransaction) Rollback();
                throw GetUnexpectedException(e);
            }
            finally
            {
                if (newTransaction) CondDbDisconnect();
            }
        }

		/// <summary>
		/// Inserts paragraph rows into vas.ispspar. The novela_zakona and bod columns are included
		/// only when the database version check allows them.
		/// </summary>
		private void Trans_Commit_UlozIspspar(Telvovio.Isep.Interface.GIsepDataSetDataSet.IspsparDataTable paragrafy,
											 GString zpravaIsep = null)
		{
			// The version check runs once before the loop, so every row in the call is written
			// with the same set of columns.
			var isNovelaZakona = ServerContext.TestMinDbVersion(378, 5, 21);
			// This check takes two triples of numbers; the bod column is written only when it
			// returns true. Trans_DetailZapisuPrestupkuParagrafy repeats the same check when
			// reading.
			var isBod = ServerContext.TestMinDbVersion(390, 4,40,    524,1,2);

			foreach (Telvovio.Isep.Interface.GIsepDataSetDataSet.IspsparRow row in paragrafy)
			{
				GInsertUpdateBuilder args = new GInsertUpdateBuilder();
				
				if ( zpravaIsep != null )
				{
					args.Add("zprava_isep", zpravaIsep);
				}
				else
				{
					args.Add("zprava_isep", row.zprava_isep );
				}
				
				args.Add("poradi_oso", row.poradi_oso);
				args.Add("poradi_org", row.poradi_org);
				args.Add("poradi_par", row.poradi_par);
				args.Add("zakon", row.zakon);
				// When the check is false, the column is omitted from the insert altogether, and
				// row.novela_zakona is ignored.
				if(isNovelaZakona)
					args.Add("novela_zakona", row.novela_zakona);
				args.Add("paragraf", row.paragraf);
				args.Add("odstavec", row.odstavec);
				args.Add("pismeno", row.pismeno);
				args.Add("typ_zav", row.typ_zav);
				// As with novela_zakona, row.bod is dropped silently when the version check fails.
				if (isBod)
					args.Add("bod", row.bod);

				args.AddDZ(100);

				// Keys poradi_oso, poradi_org and poradi_par tie this row to its person and
				// proceeding.
				args.RunInsert(Database, "vas.ispspar", true);
			}
		}

        /// <summary>
        /// Přidá/aktualizuje blok se sankcí pro dotaz do systému ISEP
        /// </summary>
        /// <param name="sankce">Row-struktura reprezentující blok sankce pro dotaz</param>
        /// <param name="zpravaIsep"></param>
        /// <param name="newTransaction"></param>
        public void UlozIspssnk(Telvovio.Isep.Interface.GIsepDataSetDataSet.IspssnkDataTable sankce,
                                GString zpravaIsep = null,
                                bool newTransaction = false)
        {
            try
            {
                // Same transaction wrapper as the other save methods.
                if (newTransaction) ReinitServerContext();

                Trans_Commit_UlozIspssnk(sankce, zpravaIsep);

                if (newTransaction) Commit();
            }
            catch (GException)
            {
                if (newTransaction) Rollback();
                throw;
            }
            catch (Exception e)
            {
                if (newTransaction) Rollback();
                throw GetUnexpectedException(e);
            }
            finally
            {
                if (newTransaction) CondDbDisconnect();
            }
        }

		/// <summary>
		/// Inserts sanction rows into vas.ispssnk, filling defaults for currency and time-unit
		/// type.
		/// </summary>
		private void Trans_Commit_UlozIspssnk(Telvovio.Isep.Interface.GIsepDataSetDataSet.IspssnkDataTable sankce,
											 GString zpravaIsep = null)
		{
			foreach (Telvovio.Isep.Interface.GIsepDataSetDataSet.IspssnkRow row in sankce)
			{
				GInsertUpdateBuilder args = new GInsertUpdateBuilder();

				if ( zpravaIsep != null )
				{
					args.Add("zprava_isep", zpravaIsep);
				}
				else
				{
					args.Add("zprava_isep", row.zprava_isep);
				}
				
				args.Add("poradi_oso", row.poradi_oso);
				args.Add("poradi_org", row.poradi_org);
				args.Add("poradi_snk", row.poradi_snk);
				args.Add("typ_snk", row.typ_snk);
				args.Add("dat_amnestie", row.dat_amnestie);
				args.Add("castka", row.castka);
				// The default is assigned to the row itself, so after saving, the caller's dataset
				// row also holds CZK.
				if(row.mena_sis_aaa.IsNullOrEmpty) row.mena_sis_aaa = "CZK"; //v tabulce je povoleny NULL, poziadavek ISEP aby to bolo default vzdy poslali CZK
				args.Add("mena_sis_aaa", row.mena_sis_aaa);
				args.Add("druh_zakazu", row.druh_zakazu);
				args.Add("pocet_jednotek", row.pocet_jednotek);
				// A null typ_udj is stored as 0. getCasovyUdaj reads 0 back through its default
				// branch as MINUTY.
				if(row.typ_udj.IsNull) {
					args.Add("typ_udj", new GInt16(0));
				} else {
					args.Add("typ_udj", row.typ_udj);
				}
				args.Add("dat_ukonceni", row.dat_ukonceni);
				args.Add("dat_upusteno", row.dat_upusteno);
				args.Add("misto_zakazu", row.misto_zakazu);
				args.Add("omez_opatreni", row.omez_opatreni);

				args.AddDZ(100);

				args.RunInsert(Database, "vas.ispssnk", true);
			}
		}

        /// <summary>
        /// Přidá/aktualizuje blok s bloky pro dotaz do systému ISEP
        /// </summary>
        /// <param name="bloky">Row-struktura reprezentující bloky pro dotaz</param>
        /// <param name="zpravaIsep"></param>
        /// <param name="newTransaction"></param>
        public void UlozIspsblk(Telvovio.Isep.Interface.GIsepDataSetDataSet.IspsblkDataTable bloky,
                                GString zpravaIsep = null,
                                bool newTransaction = false)
        {
            try
            {
                // Same transaction wrapper as the other save methods.
                if (newTransaction) ReinitServerContext();

                Trans_Commit_UlozIspsblk(bloky, zpravaIsep);

                if (newTransaction) Commit();
            }
            catch (GException)
            {
                if (newTransaction) Rollback();
                throw;
            }
            catch (Exception e)
            {
                if (newTransaction) Rollback();
                throw GetUnexpectedException(e);
            }
            finally
            {
                if (newTransaction) CondDbDisconnect();
            }
        }

		/// <summary>
		/// Inserts block rows into vas.ispsblk. Each row carries its block number plus the person
		/// and proceeding order keys.
		/// </summary>
		private void Trans_Commit_UlozIspsblk(Telvovio.Isep.Interface.GIsepDataSetDataSet.IspsblkDataTable bloky,
											 GString zpravaIsep = null)
		{
			foreach (Telvovio.Isep.Interface.GIsepDataSetDataSet.IspsblkRow row in bloky)
			{
				GInsertUpdateBuilder args = new GInsertUpdateBuilder();
				// Same override rule: a non-null zpravaIsep replaces the row's own message key.
				if ( zpravaIsep != null )
				{
					args.Add("zprava_isep", zpravaIsep);
				}
				else
				{
					args.Add("zprava_isep", row.zprava_isep);
				}
				
				args.Add("poradi_oso", row.poradi_oso);
				args.Add("poradi_org", row.poradi_org);
				args.Add("poradi_blk", row.poradi_blk);
				args.Add("cislo_bloku", row.cislo_bloku);

				args.AddDZ(100);

				args.RunInsert(Database, "vas.ispsblk", true);
			}
		}
		#endregion

		#region Vyhledej existující záznam

		#region Seznam
		/// <summary>
		/// Interface callers always get newTransaction true, so the read opens its own context and
		/// disconnects afterwards.
		/// </summary>
		Telvovio.Isep.Interface.GIsepDataSetDataSet IGIsepBase.SeznamZapisuPrestupku(GString ixp, GString ixsEsu)
		{
			return SeznamZapisuPrestupku(ixp, ixsEsu, true);
		}

        /// <summary>
        /// Read-only wrapper: it has no Commit or Rollback, but GExceptions pass through, others
        /// are wrapped, and it disconnects when newTransaction is true.
        /// </summary>
        public Telvovio.Isep.Interface.GIsepDataSetDataSet SeznamZapisuPrestupku(GString ixp,  GString ixsEsu, bool newTransaction = false)
		{
			try
			{
				if (newTransaction) ReinitServerContext();

				return Trans_SeznamZapisuPrestupku(ixp, ixsEsu);
			}
			catch (GException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw GetUnexpectedException(e);
            }
            finally
            {
                if (newTransaction) CondDbDisconnect();
            }
        }

        /// <summary>
        /// Lists ispsreq rows, newest cas_vytv_req first, into ds.Ispsreq only. It filters by ixp
        /// and ixsEsu when given, and always requires pozadavek_uid to be null and typ_req to be 10
        /// or 30. With both arguments empty, only the two fixed conditions apply.
        /// </summary>
        private Telvovio.Isep.Interface.GIsepDataSetDataSet Trans_SeznamZapisuPrestupku(GString ixp, GString ixsEsu)
		{
			GIsepDataSetDataSet ds = new GIsepDataSetDataSet();
            
            // The text ends in WHERE, so the query depends on the builder holding conditions; the
            // two added unconditionally below guarantee that here.
            string sql = 
				"SELECT " +
				"    ispsreq.zprava_isep, " +
				"    ispsreq.cas_vytv_req, " +
				"    ispsreq.agenda, " +
				"    ispsreq.agendova_role, " +
				"    ispsreq.ovm, " +
				"    ispsreq.uzivatel, " +
				"    ispsreq.duvod_ucel, " +
				"    ispsreq.typ_req, " +
				"    ispsreq.pozadavek_uid, " +
				"    ispsreq.prestupek_id, " +
				"    ispsreq.evidencni_cislo, " +
				"    ispsreq.cas_vytv_res, " +
				"    ispsreq.typ_duv, " +
				"    ispsreq.ixs_esu, " +
				"    ispsreq.ixp, " +
				"    ispsreq.aktivita, " +
				"    ispsreq.dat_zmena, " +
				"    ispsreq.zmenu_prov " +
				"  FROM vas.ispsreq ispsreq " +
                " WHERE ";

            GWhereBuilder where = new GWhereBuilder();

            // Empty or null ixp and ixsEsu are skipped rather than compared, which widens the list
            // instead of matching nothing.
            if (!ixp.IsNullOrEmpty)
                where.Add("ispsreq.ixp", OperatorEnum.Equals, ixp);
            if (!ixsEsu.IsNullOrEmpty)
                where.Add("ispsreq.ixs_esu", OperatorEnum.Equals, ixsEsu);

            where.Add("ispsreq.pozadavek_uid", OperatorEnum.IsNull, GString.Null);
            where.Add("ispsreq.typ_req in (10,30)");

            string orderBy =
                            " ORDER BY" +
                            "    ispsreq.cas_vytv_req DESC";

            // Only the Ispsreq table is filled; child segments are loaded by the detail method,
            // not here.
            FillDataTable(ds.Ispsreq, sql, where, orderBy);
			

			return ds;
		}
		#endregion
		#region Detail

		/// <summary>
		/// As with the list, interface callers always run the detail read with newTransaction true.
		/// </summary>
		Telvovio.Isep.Interface.GIsepDataSetDataSet IGIsepBase.DetailZapisuPrestupku(GString zpravaIsep)
		{
			return DetailZapisuPrestupku(zpravaIsep, true);
		}

        /// <summary>
        /// Same read-only wrapper as SeznamZapisuPrestupku.
        /// </summary>
        public Telvovio.Isep.Interface.GIsepDataSetDataSet DetailZapisuPrestupku(GString zpravaIsep, bool newTransaction = false)
		{
			try
			{
				if (newTransaction) ReinitServerContext();

				return Trans_DetailZapisuPrestupku(zpravaIsep);
			}
			catch (GException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw GetUnexpectedException(e);
            }
            finally
            {
                if (newTransaction) CondDbDisconnect();
            }
        }

        /// <summary>
        /// Loads one request by zpravaIsep together with its child segments, all into one new
        /// dataset.
        /// </summary>
        private Telvovio.Isep.Interface.GIsepDataSetDataSet Trans_DetailZapisuPrestupku(GString zpravaIsep)
		{
			GIsepDataSetDataSet ds = new GIsepDataSetDataSet();
            
            // The correlated subselect adds typ_duv_txt from ispcduv for the request's typ_duv, so
            // no separate lookup call is needed.
            string sql = 
				"SELECT " +
				"    ispsreq.zprava_isep, " +
				"    ispsreq.cas_vytv_req, " +
				"    ispsreq.agenda, " +
				"    ispsreq.agendova_role, " +
				"    ispsreq.ovm, " +
				"    ispsreq.uzivatel, " +
				"    ispsreq.duvod_ucel, " +
				"    ispsreq.typ_req, " +
				"    ispsreq.pozadavek_uid, " +
				"    ispsreq.prestupek_id, " +
				"    ispsreq.evidencni_cislo, " +
				"    ispsreq.cas_vytv_res, " +
				"    ispsreq.typ_duv, " +
				"    ispsreq.ixs_esu, " +
				"    ispsreq.ixp, " +
				"    ispsreq.aktivita, " +
				"    ispsreq.dat_zmena, " +
				"    ispsreq.zmenu_prov, " +
				"    (select ispcduv.typ_duv_txt from vas.ispcduv ispcduv where ispcduv.typ_duv = ispsreq.typ_duv) as typ_duv_txt" +
				"  FROM vas.ispsreq ispsreq " +
                " WHERE ";

            GWhereBuilder where = new GWhereBuilder();

            where.Add("ispsreq.zprava_isep", OperatorEnum.Equals, zpravaIsep);

            FillDataTable(ds.Ispsreq, sql, where);
			// Child tables are filled only when exactly one header row matched; with zero matches
			// the returned dataset holds empty tables.
			if(ds.Ispsreq.Count == 1) {
				// The child loaders run with newTransaction false, so they reuse this read's
				// connection and do not disconnect it early.
				DetailZapisuPrestupkuOsoby(zpravaIsep, ref ds);
				DetailZapisuPrestupkuRizeni(zpravaIsep, ref ds);
				DetailZapisuPrestupkuBloky(zpravaIsep, ref ds);
				DetailZapisuPrestupkuParagrafy(zpravaIsep, ref ds);
				DetailZapisuPrestupkuSankce(zpravaIsep, ref ds);
			}

			return ds;
		}
		#region Podřízená částí detailu
        /// <summary>Vrátí detail zápisu segmentu ispsoso pro daný požadavek</summary>
        /// <param name="zpravaIsep">Zpráva, pro kterou chceme záznam najít</param>
        /// <param name="ds">ref DS, do kterého se má doplnit dotaz</param>
        /// <param name="newTransaction"></param>
        public void DetailZapisuPrestupkuOsoby(GString zpravaIsep, ref Telvovio.Isep.Interface.GIsepDataSetDataSet ds, bool newTransaction = false)
		{
			try
			{
				// Same read-only wrapper pattern; ds is passed by ref, but only its Ispsoso table
				// is filled and the reference is not replaced.
				if (newTransaction) ReinitServerContext();

				Trans_DetailZapisuPrestupkuOsoby(zpravaIsep, ref ds);
			}
			catch (GException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw GetUnexpectedException(e);
            }
            finally
            {
                if (newTransaction) CondDbDisconnect();
            }
        }

        /// <summary>
        /// Selects every ispsoso column for the message, including aktivita, dat_zmena and
        /// zmenu_prov, which the insert does not set directly.
        /// </summary>
        private void Trans_DetailZapisuPrestupkuOsoby(GString zpravaIsep, ref Telvovio.Isep.Interface.GIsepDataSetDataSet ds)
		{
            string sql =
            	"SELECT " +
				"    ispsoso.zprava_isep, " +
				"    ispsoso.poradi_oso, " +
				"    ispsoso.aifo, " +
				"    ispsoso.jmeno, " +
				"    ispsoso.prijmeni, " +
				"    ispsoso.rodne_prijmeni, " +
				"    ispsoso.rodne_cislo, " +
				"    ispsoso.datum_narozeni, " +
				"    ispsoso.mist_narokrtxt, " +
				"    ispsoso.mist_narokrkod, " +
				"    ispsoso.mist_nar_kod, " +
				"    ispsoso.mist_nar_txt, " +
				"    ispsoso.mist_narstkod, " +
				"    ispsoso.mist_narsttxt, " +
				"    ispsoso.obc_stat_kod, " +
				"    ispsoso.obc_stat_txt, " +
				"    ispsoso.aktivita, " +
				"    ispsoso.dat_zmena, " +
				"    ispsoso.zmenu_prov, " +
				"    ispsoso.s_prav, " +
				"    ispsoso.ico, " +
				"    ispsoso.nazev_osoby, " +
				"    ispsoso.sidlo_obec, " +
				"    ispsoso.sidlo_ulice, " +
				"    ispsoso.sidlo_cp, " +
				"    ispsoso.sidlo_cor, " +
				"    ispsoso.sidlo_cor_p, " +
				"    ispsoso.sidlo_zip, " +
				"    ispsoso.sidlo_psc, " +
				"    ispsoso.sidlo_stat_kod, " +
				"    ispsoso.sidlo_stat_txt " +
				"  FROM vas.ispsoso ispsoso WHERE ";
            
            GWhereBuilder where = new GWhereBuilder();

			where.Add("ispsoso.zprava_isep", OperatorEnum.Equals, zpravaIsep);

			// Rows are added to ds.Ispsoso, alongside the header already loaded into ds.Ispsreq.
			FillDataTable(ds.Ispsoso, sql, where);
		}

        /// <summary>Vrátí detail zápisu segmentu ispsorg pro daný požadavek</summary>
        /// <param name="zpravaIsep">Zpráva, pro kterou chceme záznam najít</param>
        /// <param name="ds">ref DS, do kterého se má doplnit dotaz</param>
        /// <param name="newTransaction"></param>
        public void DetailZapisuPrestupkuRizeni(GString zpravaIsep, ref Telvovio.Isep.Interface.GIsepDataSetDataSet ds, bool newTransaction = false)
		{
			try
			{
				// Same read-only wrapper pattern as the person segment.
				if (newTransaction) ReinitServerContext();

				Trans_DetailZapisuPrestupkuRizeni(zpravaIsep, ref ds);
			}
			catch (GException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw GetUnexpectedException(e);
            }
            finally
            {
                if (newTransaction) CondDbDisconnect();
            }
        }

        /// <summary>Vrátí detail zápisu segmentu ispsorg pro daný požadavek</summary>
        /// <param name="zpravaIsep">Zpráva, pro kterou chceme záznam najít</param>
        /// <param name="ds">ref DS, do kterého se má doplnit dotaz</param>
        private void Trans_DetailZapisuPrestupkuRizeni(GString zpravaIsep, ref Telvovio.Isep.Interface.GIsepDataSetDataSet ds)
		{
            // Reads all proceedings of the message. zaplaceno comes back as stored, which is 0 for
            // rows saved with a null value.
            string sql =
            	"SELECT " +
				"    ispsorg.zprava_isep, " +
				"    ispsorg.poradi_oso, " +
				"    ispsorg.poradi_org, " +
				"    ispsorg.typ_org_isep, " +
				"    ispsorg.oznaceni, " +
				"    ispsorg.sidlo, " +
				"    ispsorg.cj, " +
				"    ispsorg.dat_rozhodnuti, " +
				"    ispsorg.dat_prm, " +
				"    ispsorg.ure_jmeno, " +
				"    ispsorg.ure_prijmeni, " +
				"    ispsorg.ure_cislo, " +
				"    ispsorg.ure_funkce, " +
				"    ispsorg.zaplaceno, " +
				"    ispsorg.aktivita, "+
				"    ispsorg.dat_zmena, "+
				"    ispsorg.zmenu_prov"+
				"  FROM vas.ispsorg ispsorg WHERE ";
            
			GWhereBuilder where = new GWhereBuilder();

			where.Add("ispsorg.zprava_isep", OperatorEnum.Equals, zpravaIsep);

			// Fills ds.Ispsorg in the shared dataset.
			FillDataTable(ds.Ispsorg, sql, where);
		}

        /// <summary>Vrátí detail zápisu segmentu ispsblk pro daný požadavek</summary>
        /// <param name="zpravaIsep">Zpráva, pro kterou chceme záznam najít</param>
        /// <param name="ds">ref DS, do kterého se má doplnit dotaz</param>
        /// <param name="newTransaction"></param>
        public void DetailZapisuPrestupkuBloky(GString zpravaIsep, ref Telvovio.Isep.Interface.GIsepDataSetDataSet ds, bool newTransaction = false)
		{
			try
			{
				// Same read-only wrapper pattern as the person segment.
				if (newTransaction) ReinitServerContext();

				Trans_DetailZapisuPrestupkuBloky(zpravaIsep, ref ds);
			}
			catch (GException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw GetUnexpectedException(e);
            }
            finally
            {
                if (newTransaction) CondDbDisconnect();
            }
        }

        /// <summary>Vrátí detail zápisu segmentu ispsblk pro daný požadavek</summary>
        /// <param name="zpravaIsep">Zpráva, pro kterou chceme záznam najít</param>
        /// <param name="ds">ref DS, do kterého se má doplnit dotaz</param>
        private void Trans_DetailZapisuPrestupkuBloky(GString zpravaIsep, ref Telvovio.Isep.Interface.GIsepDataSetDataSet ds)
		{
            // Reads the block rows of the message, keyed by poradi_oso, poradi_org and poradi_blk.
            string sql =
            	"SELECT " +
				"    ispsblk.zprava_isep, " +
				"    ispsblk.poradi_oso, " +
				"    ispsblk.poradi_org, " +
				"    ispsblk.poradi_blk, " +
				"    ispsblk.cislo_bloku, " +
				"    ispsblk.aktivita, " +
				"    ispsblk.dat_zmena, " +
				"    ispsblk.zmenu_prov " +
				"  FROM vas.ispsblk ispsblk WHERE ";
            
			GWhereBuilder where = new GWhereBuilder();

			where.Add("ispsblk.zprava_isep", OperatorEnum.Equals, zpravaIsep);

			// Fills ds.Ispsblk in the shared dataset.
			FillDataTable(ds.Ispsblk, sql, where);
		}

        /// <summary>Vrátí detail zápisu segmentu ispspar pro daný požadavek</summary>
        /// <param name="zpravaIsep">Zpráva, pro kterou chceme záznam najít</param>
        /// <param name="ds">ref DS, do kterého se má doplnit dotaz</param>
        /// <param name="newTransaction"></param>
        public void DetailZapisuPrestupkuParagrafy(GString zpravaIsep, ref Telvovio.Isep.Interface.GIsepDataSetDataSet ds, bool newTransaction = false)
		{
			try
			{
				// Same read-only wrapper pattern as the person segment.
				if (newTransaction) ReinitServerContext();

				Trans_DetailZapisuPrestupkuParagrafy(zpravaIsep, ref ds);
			}
			catch (GException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw GetUnexpectedException(e);
            }
            finally
            {
                if (newTransaction) CondDbDisconnect();
            }
        }

        /// <summary>Vrátí detail zápisu segmentu ispspar pro daný požadavek</summary>
        /// <param name="zpravaIsep">Zpráva, pro kterou chceme záznam najít</param>
        /// <param name="ds">ref DS, do kterého se má doplnit dotaz</param>
        private void Trans_DetailZapisuPrestupkuParagrafy(GString zpravaIsep, ref Telvovio.Isep.Interface.GIsepDataSetDataSet ds)
        {
            // These are the same version checks the save path uses, so the columns read here match
            // the ones written.
            var isNovelaZakona = ServerContext.TestMinDbVersion(378, 5, 21);
            var isBod = ServerContext.TestMinDbVersion(390, 4, 40, 524, 1, 2);

            // The select list is assembled in pieces because its columns depend on the two version
            // flags.
            var sql =
				"SELECT " +
				"    ispspar.zprava_isep, " + 
				"    ispspar.poradi_oso, " + 
				"    ispspar.poradi_org, " +
				"    ispspar.poradi_par, " +
				"    ispspar.zakon, ";
                // novela_zakona is selected only when the version check passes; otherwise that
                // dataset column stays unfilled.
                if(isNovelaZakona)
                    sql += "    ispspar.novela_zakona, ";
                if(isBod)
                    sql += "    ispspar.bod, ";
    
                // The remaining columns are always selected; the builder's conditions follow the
                // closing WHERE.
                sql +=
				"    ispspar.paragraf, " +
				"    ispspar.odstavec, " + 
				"    ispspar.pismeno, " +		
				"    ispspar.typ_zav, " +
				"    ispspar.aktivita, " +
				"    ispspar.dat_zmena, " +
				"    ispspar.zmenu_prov " +
				"  FROM vas.ispspar ispspar WHERE ";
            
			GWhereBuilder where = new GWhereBuilder();

			where.Add("ispspar.zprava_isep", OperatorEnum.Equals, zpravaIsep);

			// Fills ds.Ispspar in the shared dataset.
			FillDataTable(ds.Ispspar, sql, where);
		}


        /// <summary>Vrátí detail zápisu segmentu ispssnk pro daný požadavek</summary>
        /// <param name="zpravaIsep">Zpráva, pro kterou chceme záznam najít</param>
        /// <param name="ds">ref DS, do kterého se má doplnit dotaz</param>
        /// <param name="newTransaction"></param>
        public void DetailZapisuPrestupkuSankce(GString zpravaIsep, ref Telvovio.Isep.Interface.GIsepDataSetDataSet ds, bool newTransaction = false)
		{
			try
			{
				// Same read-only wrapper pattern as the person segment.
				if (newTransaction) ReinitServerContext();

				Trans_DetailZapisuPrestupkuSankce(zpravaIsep, ref ds);
			}
			catch (GException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw GetUnexpectedException(e);
            }
            finally
            {
                if (newTransaction) CondDbDisconnect();
            }
        }

        /// <summary>Vrátí detail zápisu segmentu ispssnk pro daný požadavek</summary>
        /// <param name="zpravaIsep">Zpráva, pro kterou chceme záznam najít</param>
        /// <param name="ds">ref DS, do kterého se má doplnit dotaz</param>
        private void Trans_DetailZapisuPrestupkuSankce(GString zpravaIsep, ref Telvovio.Isep.Interface.GIsepDataSetDataSet ds)
		{
            // Selects every sanction column, with mena_sis_aaa last; it holds CZK for rows saved
            // without a currency.
            string sql =
            	"SELECT " +
				"    ispssnk.zprava_isep, " +
				"    ispssnk.poradi_oso, " +
				"    ispssnk.poradi_org, " +
				"    ispssnk.poradi_snk, " +
				"    ispssnk.typ_snk, " +
				"    ispssnk.dat_amnestie, " +
				"    ispssnk.castka, " +
				"    ispssnk.druh_zakazu, " +
				"    ispssnk.pocet_jednotek, " +
				"    ispssnk.typ_udj, " +
				"    ispssnk.dat_ukonceni, " +
				"    ispssnk.dat_upusteno, " +
				"    ispssnk.misto_zakazu, " +
				"    ispssnk.omez_opatreni, " +
				"    ispssnk.aktivita, " +
				"    ispssnk.dat_zmena, " +
				"    ispssnk.zmenu_prov, " +
				"    ispssnk.mena_sis_aaa " +
				"  FROM vas.ispssnk ispssnk WHERE ";
            
			GWhereBuilder where = new GWhereBuilder();

			where.Add("ispssnk.zprava_isep", OperatorEnum.Equals, zpravaIsep);

			// Fills ds.Ispssnk in the shared dataset.
			FillDataTable(ds.Ispssnk, sql, where);
		}
		#endregion
		#endregion
		#endregion

		#region Číselníky
		/// <summary>
		/// Maps a stored time-unit code to the enum: 10 MINUTY, 20 MESICE, 30 ROKY. Any other
		/// value, including the 0 stored for a null typ_udj, also gives MINUTY.
		/// </summary>
		public Telvovio.Isep.Interface.CasovyUdajType getCasovyUdaj(GInt16 typUdj) {
			switch(typUdj.BaseValue) {
				case 10 : return Telvovio.Isep.Interface.CasovyUdajType.MINUTY;
				case 20 : return Telvovio.Isep.Interface.CasovyUdajType.MESICE;
				case 30 : return Telvovio.Isep.Interface.CasovyUdajType.ROKY;
				default : return Telvovio.Isep.Interface.CasovyUdajType.MINUTY;
			}
		}
		/// <summary>
		/// Reverse of getCasovyUdaj; an unmatched enum value falls back to 10, the MINUTY code.
		/// </summary>
		public GInt16 getCasovyUdajInt(Telvovio.Isep.Interface.CasovyUdajType typUdj) {
			switch(typUdj) {
				case Telvovio.Isep.Interface.CasovyUdajType.MINUTY : return 10;
				case Telvovio.Isep.Interface.CasovyUdajType.MESICE : return 20;
				case Telvovio.Isep.Interface.CasovyUdajType.ROKY : return 30;
				default : return 10;
			}
		}
		/// <summary>
		/// Codes for change reasons: VYRIZENI 40, ZASTAVENI 50, POSTOUPENI 60; any other value
		/// gives 0.
		/// </summary>
		public GInt16 getDuvodZmenyInt(Telvovio.Isep.Interface.DuvodZmenyType typDuv) {
			switch(typDuv) {
				case Telvovio.Isep.Interface.DuvodZmenyType.VYRIZENI : return 40;
				case Telvovio.Isep.Interface.DuvodZmenyType.ZASTAVENI : return 50;
				case Telvovio.Isep.Interface.DuvodZmenyType.POSTOUPENI : return 60;
				default : return 0;
			}
		}
		/// <summary>
		/// Overload for removal reasons returning 10, 20 or 30, and 0 otherwise; its codes do not
		/// overlap the 40–60 of the other overload.
		/// </summary>
		public GInt16 getDuvodZmenyInt(Telvovio.Isep.Interface.DuvodVyrazeniType typDuv) {
			switch(typDuv) {
				case Telvovio.Isep.Interface.DuvodVyrazeniType.VYPRSENI : return 10;
				case Telvovio.Isep.Interface.DuvodVyrazeniType.AMNESTIE : return 20;
				case Telvovio.Isep.Interface.DuvodVyrazeniType.NENI : return 30;
				default : return 0;
			}
		}

		/// <summary>
		/// Unlike the earlier read wrappers, this one wraps non-GException failures in a GException
		/// carrying the same two codes as its attribute, not through GetUnexpectedException.
		/// </summary>
		[GTransactionException(25600016, 25600020, typeof(GException))]
		public GString VratTypOrgIsepTxt(GInt16 typOrgIsep, bool newTransaction = false)
		{
			try
			{
				if (newTransaction) ReinitServerContext();

				return Trans_VratTypOrgIsepTxt(typOrgIsep);
			}
			catch (GException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new GException(25600016, 25600020, e);
			}
			finally
			{
				if (newTransaction) CondDbDisconnect();
			}
		}

		[GTransactionException(25600016, 25600020, typeof(GException))]
		private GString Trans_VratTypOrgIsepTxt(GInt16 typOrgIsep) {
			// A null reference or a null value is rejected before querying, with code 25600017 and
			// the parameter name read by reflection.
			if(typOrgIsep == null || typOrgIsep.IsNull)
				throw new GArgumentNullException(25600017, System.Reflection.MethodInfo.GetCurrentMethod().GetParameters()[0].Name);

			// A 100-character buffer receives typ_org_isep_txt from ispcorg for the given code.
			GString typOrgIsepTxt = new GString(100);
			String sqlCmd = @"
                SELECT
                    ispcorg.typ_org_isep_txt
                FROM
                    vas.ispcorg ispcorg
                WHERE
                    ispcorg.typ_org_isep = ?
            ";
			Database.SQL.SelectImmediate(
				sqlCmd,
				new IGDbType[] { typOrgIsep },
				new IGDbType[] { typOrgIsepTxt }
			);

			// The text is returned trimmed.
			return typOrgIsepTxt.Trim();
		}

		/// <summary>
		/// Same wrapper shape as VratTypOrgIsepTxt, using the codes 25600018 and 25600021.
		/// </summary>
		[GTransactionException(25600018, 25600021, typeof(GException))]
		public GString VratTypZavTxt(GInt16 typZav, bool newTransaction = false)
		{
			try
			{
				if (newTransaction) ReinitServerContext();

				return Trans_VratTypZavTxt(typZav);
			}
			catch (GException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new GException(25600018, 25600021, e);
			}
			finally
			{
				if (newTransaction) CondDbDisconnect();
			}
		}

		[GTransactionException(25600018, 25600021, typeof(GException))]
		private GString Trans_VratTypZavTxt(GInt16 typZav) {
			// Null reference or null value is rejected with code 25600019 before the ispczav
			// lookup.
			if(typZav == null || typZav.IsNull)
				throw new GArgumentNullException(25600019, System.Reflection.MethodInfo.GetCurrentMethod().GetParameters()[0].Name);

			GString typZavTxt = new GString(100);
			String sqlCmd = @"
                SELECT
                    ispczav.typ_zav_txt
                FROM
                    vas.ispczav ispczav
                WHERE
                    ispczav.typ_zav = ?
            ";
			Database.SQL.SelectImmediate(
				sqlCmd,
				new IGDbType[] { typZav },
				new IGDbType[] { typZavTxt }
			);

			// The typ_zav_txt text from ispczav is returned trimmed.
			return typZavTxt.Trim();
		}

		/// <summary>
		/// Same wrapper shape again, using the codes 25600020 and 25600022 for sanction types.
		/// </summary>
		[GTransactionException(25600020, 25600022, typeof(GException))]
		public GString VratTypSnkTxt(GInt16 typSnk, bool newTransaction = false)
		{
			try
			{
				if (newTransaction) ReinitServerContext();

				return Trans_VratTypSnkTxt(typSnk);
			}
			catch (GException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new GException(25600020, 25600022, e);
			}
			finally
			{
				if (newTransaction) CondDbDisconnect();
			}
		}

		[GTransactionException(25600020, 25600022, typeof(GException))]
		private GString Trans_VratTypSnkTxt(GInt16 typSnk) {
			// Null reference or null value is rejected with code 25600021 before the ispcsnk
			// lookup.
			if(typSnk == null || typSnk.IsNull)
				throw new GArgumentNullException(25600021, System.Reflection.MethodInfo.GetCurrentMethod().GetParameters()[0].Name);

			GString typSnkTxt = new GString(100);
			String sqlCmd = @"
                SELECT
                    ispcsnk.typ_snk_txt
                FROM
                    vas.ispcsnk ispcsnk
                WHERE
                    ispcsnk.typ_snk = ?
            ";
			Database.SQL.SelectImmediate(
				sqlCmd,
				new IGDbType[] { typSnk },
				new IGDbType[] { typSnkTxt }
			);

			// The typ_snk_txt text from ispcsnk is returned trimmed.
			return typSnkTxt.Trim();
		}
		#endregion
	}
}
