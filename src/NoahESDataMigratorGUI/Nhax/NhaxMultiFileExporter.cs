/*
 * Exports every patient row to one or more Nhax files. Export reads the patient count, then pages
 * through the patient table ten rows at a time in patient id order, passing each id to an
 * NhaxMultiWriter that decides when to start a new file. Abort only sets a flag, which the loop
 * checks between pages and between patients. Progress, file names and failed ids are read straight
 * from the writer. The class also holds queries that return one patient, or all action rows of a
 * patient from seven tables, fetched either in one go or with the log table read in chunks.
 */
using Himsa.Noah.BusinessAPI;
using NoahSystemCS_SharedLib;
using PatientManagerServer;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace NoahESDataMigratorGUI.Nhax
{
    public class NhaxMultiFileExporter
    {
        /// <summary>
        /// Source of every query in this class; it is also passed on to the writer.
        /// </summary>
        private BusinessAPI _businessApi;
        private DateTime? _modifiedDateTime;
        private NhaxMultiWriter _nhaxMultiWriter;
        private int _patientsTotalCount = 0;
        private bool _finished = false;
        private bool _aborted = false;
        /// <summary>
        /// Zero or less selects the all-at-once action queries. A positive value is the number of
        /// log rows fetched per query by GetActionsForPatientOneByOne.
        /// </summary>
        private long _maxActionsPerPatient = 0;
        private Dictionary<int, string> _failedExportPatientIds = new Dictionary<int, string>();

        /// <summary>
        /// Only stores the arguments and builds the writer. No query runs and no file is created
        /// until Export. The size limits, the optional password and the fast-view flag go to the
        /// writer unchanged.
        /// </summary>
        public NhaxMultiFileExporter(string filenameTemplate, BusinessAPI businessApi, long intendedBytesPerFile, long maxBytesPerFile, long maxActionsPerPatient, string password = null, DateTime? modifiedDateTime = null, bool includeFastViews = true)
        {
            _businessApi = businessApi;
            _modifiedDateTime = modifiedDateTime;
            _maxActionsPerPatient = maxActionsPerPatient;

            _nhaxMultiWriter = new NhaxMultiWriter(
                filenameTemplate: filenameTemplate,
                businessApi: businessApi,
                password: password,
                intendedBytesPerFile: intendedBytesPerFile,
                maxBytesPerFile: maxBytesPerFile,
                includeFastViews: includeFastViews);
        }

        public void Export()
        {
            // With no patients, no file is opened. CompleteExport then has no current file,
            // SizeOfFile returns 0, and the size check cannot throw. Every export ends with
            // CompleteExport, which writes the last file.
            _patientsTotalCount = GetPatientsCount();

            if (_patientsTotalCount > 0)
            {
                // Zero-based page index. With pageSize 10, page n reads rows 10n to 10n+9.
                int page = 0;
                int pageSize = 10;

                while (true)
                {
                    // The loop stops once the first row of the page lies past the count. Example
                    // with 25 patients: pages 0, 1 and 2 are read at offsets 0, 10 and 20, and
                    // page 3 stops because 30 > 25. With exactly 20, page 2 is still read (20 > 20
                    // is false) and comes back empty before page 3 stops.
                    if (page * pageSize > _patientsTotalCount || _aborted == true) break;

                    var noah4patients = GetPagedNoah4Patients(page, pageSize);

                    foreach (var noah4patient in noah4patients)
                    {
                        // Checking here as well lets Abort take effect within a page, not only
                        // between pages.
                        if (_aborted == true) break;

                        // The writer may finish the current file at this point and keep this id
                        // queued for the next one.
                        _nhaxMultiWriter.ExportPatient(noah4patient.patid);
                    }

                    page++;
                }
            }

            // Set before CompleteExport runs, so Finished already reads true while the last file
            // is being written, and stays true if that call throws.
            _finished = true;

            _nhaxMultiWriter.CompleteExport();
        }

        public int PatientsTotalCount => _patientsTotalCount;

        public int PatientsNotToBeExportedCount { get; private set; }

        /// <summary>
        /// The writer's count grows by what each Nhax_Export call reports, so progress advances per
        /// call, not per file.
        /// </summary>
        public int PatientsProgressCount { get { return _nhaxMultiWriter.PatientsProgressCount - PatientsNotToBeExportedCount; } }

        public string ProgressText { get { return _nhaxMultiWriter.ProgressText; } }

        public bool Finished => _finished;

        /// <summary>
        /// Holds the last exception caught by the action queries. Each new failure replaces the
        /// previous one, and nothing in this class clears it.
        /// </summary>
        public Exception Exception { get; private set; }

        /// <summary>
        /// Only sets the flag. Export notices it at its next check and still runs CompleteExport
        /// afterwards, so the file in progress is finished.
        /// </summary>
        public void Abort()
        {
            _aborted = true;
        }

        /// <summary>
        /// The writer's live list. A name is added when a file opens and removed when an oversized
        /// file is deleted.
        /// </summary>
        public List<string> Filenames { get { return _nhaxMultiWriter.Filenames; } }

        private int GetPatientsCount()
        {
            // The scalar is cast straight to int, so the count must fit in an int.
            return _businessApi.DataSource.ExecuteSingle(SqlCommand.CreateCommand(
                                                   "SELECT COUNT([fdm_pat].[patid]) FROM [fdm_pat]",
                                                   (x) => (int)x));
        }

        /// <summary>
        /// OFFSET and FETCH need the ORDER BY. Ordering by patid keeps pages from overlapping or
        /// skipping rows between calls, as long as the table does not change. Example: page 2 with
        /// pagesize 10 gives OFFSET 20 ROWS FETCH NEXT 10 ROWS ONLY. Each row becomes a
        /// Noah4Patient through ToRecord.
        /// </summary>
        public Noah4Patient[] GetPagedNoah4Patients(int page, int pagesize)
        {
            var offset = page * pagesize;
            var query = $@"                  SELECT [fdm_pat].[patid], [dstamp], [kennung], [pattype_uk], [titul], [vorname], [name], [namenszusatz], [str], [str_hausnr], [str_zusatz],
                                                       [plz], [ort], [ortei1], [ortei2], [plzei1], [plzei2], [plzfach], [postfach], [bundesland], [tel], [fax], [kvnr], [versnr], [ktn], [ikz], [iknr],
                                                       [versichertentyp], [vers_status], [pvs], [familien_mitversichert], [kv_uk], [eintritt], [pat_euro_vermerk], [pat_euro_datum], [pat_euro_praxis], [rebu_hinweis],
                                                       [rebu_datum], [rebu_praxis], [bank_name], [bank_blz], [bank_kto], [ueberweis_status], [ueberweis_text], [schufa_status], [rechnung_betrag], [zaehler_beruf], [zaehler_fax],
                                                       [verzicht_unterschrift], [verzicht_umfang], [gebdat], [anrede], [zuzahlungsstatus_uk], [austritt], [geburtsort], [verzicht_datum], [krankenkasse], [kosten_uk], [vk_prozent],
                                                       [rechnungsfrequenz], [kvk_ke], [kvk_karte], [ste_kz], [telefon_sonstiges], [email], [last_edit_user_uk], [werber_uk], [ausweistyp_uk], [ausweisnummer], [fam_privatvers_uk], [abrechnung_uk],
                                                       [empfehlung_uk], [ausl_kz], [bearbeitende_stelle], [eheschliesung], [verstorben], [verstorben_datum], [faelligkeit], [mahnkosten], [debitoren_nummer], [geaendert_am], [geaendert_von], [schreibverbot],
                                                       [schreibverbot_von], [schreibverbot_am], [verlegt_nach], [verlegt_am], [verlegt_von], [verlegt_grund], [patstatus], [patvoll_cp], [patvoll_le_kdnr], [rp_frist], [mdb_modified], [patinserted], [nhax_last_update],
                                                       [security_provider_uk], [security_userken], [security_department_uk]
                                                FROM [fdm_pat]
                                                ORDER BY [fdm_pat].[patid]
                                                OFFSET {offset} ROWS
                                                FETCH NEXT {pagesize} ROWS ONLY";

            return _businessApi.DataSource.ExecuteList(SqlCommand.CreateCommand(query, (x) => new Noah4Patient(x.ToRecord()))).ToArray();
        }

        /// <summary>
        /// Same columns as the paged query, for a single id. Returns null when no row, or more than
        /// one row, comes back.
        /// </summary>
        public Noah4Patient GetNoah4Patient(int patientId)
        {
            var query = $@"
                                                 SELECT [fdm_pat].[patid], [dstamp], [kennung], [pattype_uk], [titul], [vorname], [name], [namenszusatz], [str], [str_hausnr], [str_zusatz],
                                                       [plz], [ort], [ortei1], [ortei2], [plzei1], [plzei2], [plzfach], [postfach], [bundesland], [tel], [fax], [kvnr], [versnr], [ktn], [ikz], [iknr],
                                                       [versichertentyp], [vers_status], [pvs], [familien_mitversichert], [kv_uk], [eintritt], [pat_euro_vermerk], [pat_euro_datum], [pat_euro_praxis], [rebu_hinweis],
                                                       [rebu_datum], [rebu_praxis], [bank_name], [bank_blz], [bank_kto], [ueberweis_status], [ueberweis_text], [schufa_status], [rechnung_betrag], [zaehler_beruf], [zaehler_fax],
                                                       [verzicht_unterschrift], [verzicht_umfang], [gebdat], [anrede], [zuzahlungsstatus_uk], [austritt], [geburtsort], [verzicht_datum], [krankenkasse], [kosten_uk], [vk_prozent],
                                                       [rechnungsfrequenz], [kvk_ke], [kvk_karte], [ste_kz], [telefon_sonstiges], [email], [last_edit_user_uk], [werber_uk], [ausweistyp_uk], [ausweisnummer], [fam_privatvers_uk], [abrechnung_uk],
                                                       [empfehlung_uk], [ausl_kz], [bearbeitende_stelle], [eheschliesung], [verstorben], [verstorben_datum], [faelligkeit], [mahnkosten], [debitoren_nummer], [geaendert_am], [geaendert_von], [schreibverbot],
                                                       [schreibverbot_von], [schreibverbot_am], [verlegt_nach], [verlegt_am], [verlegt_von], [verlegt_grund], [patstatus], [patvoll_cp], [patvoll_le_kdnr], [rp_frist], [mdb_modified], [patinserted], [nhax_last_update],
                                                       [security_provider_uk], [security_userken], [security_department_uk]
                                                FROM [fdm_pat]
                                                WHERE [patid] = { patientId }
                                                ORDER BY [fdm_pat].[patid]";

            var noah4patients = _businessApi.DataSource.ExecuteList(SqlCommand.CreateCommand(query, (x) => new Noah4Patient(x.ToRecord()))).ToArray();

            if (noah4patients.Length == 1) return noah4patients[0];

            return null;
        }

        /// <summary>
        /// Zero or a negative limit reads every table with one query each. A positive limit
        /// switches to the variant that reads the log table in chunks.
        /// </summary>
        public List<Noah4Action> GetActionsForPatient(int patientID)
        {
            return _maxActionsPerPatient <= 0 ? GetActionsForPatientAllAtOnce(patientID) : GetActionsForPatientOneByOne(patientID);
        }

        /// <summary>
        /// Reads seven tables in a fixed order and appends the rows, so the list holds fdm_akt,
        /// fdm_histakt, fdm_logbuch (by date and time), fdm_rdocs, fdm_rechn, fdm_rgpos and
        /// fdm_terim rows in that order. Where a table names the patient column pat_nr, it is
        /// aliased to patid, so every row exposes patid.
        /// </summary>
        private List<Noah4Action> GetActionsForPatientAllAtOnce(int patientID)
        {
            var actions = new List<Noah4Action>();

            try
            {
                var query = $@"SELECT [fdm_akt].[pat_nr] AS [patid], [kassen_nr], [referenz], [akt_uk], [akt_person_uk], [aktenteile], [syncact], [aktdst], [aktdatum], [aktjahr], [akttime], [akttimestamp], [akttimesec], [akttext],
                                [aktkey], [user_uk], [mdb_modified], [stapel], [nfd_typ_ken], [nfd_ext], [nfd_file], [scan_diagnose], [scan_behandlung], [szeit], [s_ken], [a_ken], [---hier aktidx.ex aktlen.pk3], [aktlen],
                                [x_ken], [x_pfad]
                                  FROM [fdm_akt]
                                  WHERE [pat_nr]={patientID};";

                actions.AddRange(_businessApi.DataSource.ExecuteList(SqlCommand.CreateCommand(query, (x) => new Noah4Action(x.ToRecord()))));

                query = $@"SELECT [fdm_histakt].[pat_nr] AS [patid], [h_nr], [h_datum], [h_user_uk], [kassen_nr], [referenz], [akt_uk], [akt_person_uk], [aktenteile], [syncact], [aktdst], [aktdatum], [aktjahr], [akttime], [akttimestamp], [akttimesec],
                                [akttext], [mdb_modified], [stapel], [nfd_typ_ken], [nfd_ext], [nfd_file], [scan_diagnose], [scan_behandlung], [szeit], [s_ken], [a_ken], [x_ken], [x_pfad]
                          FROM [fdm_histakt]
                          WHERE [pat_nr] = { patientID }";

                actions.AddRange(_businessApi.DataSource.ExecuteList(SqlCommand.CreateCommand(query, (x) => new Noah4Action(x.ToRecord()))));

                query = $@"SELECT [fdm_logbuch].[patid], [id] AS [logid], [user_uk], [dstamp], [stime], [logtext], [logtag], [mdb_modified]
                           FROM [fdm_logbuch]
                           WHERE [patid] = { patientID }
                           ORDER BY [patid],[dstamp],[stime]";

                actions.AddRange(_businessApi.DataSource.ExecuteList(SqlCommand.CreateCommand(query, (x) => new Noah4Action(x.ToRecord()))));

                query = $@"SELECT [fdm_rdocs].[patid], [rdoc_nr], [kid], [rdoc_seite], [die_datum], [mitarbeiter], [zeit], [empfaenger], [CODE39FA34AC], [CODE56B3C201], [CODE7E35C994]
                           FROM [fdm_rdocs]
                           WHERE [patid] = { patientID }";

                actions.AddRange(_businessApi.DataSource.ExecuteList(SqlCommand.CreateCommand(query, (x) => new Noah4Action(x.ToRecord()))));

                query = $@"SELECT [fdm_rechn].[patid], [nr], [fdatum], [ktraeger], [kassen_nr], [kasse], [kostgr2], [kostgrngr], [info], [chead], [inserted], [belart]
                           FROM [fdm_rechn]
                           WHERE [patid] = { patientID }";

                actions.AddRange(_businessApi.DataSource.ExecuteList(SqlCommand.CreateCommand(query, (x) => new Noah4Action(x.ToRecord()))));

                query = $@"SELECT [patid],[rechnnr] AS [rechnungsnr], [posid],[chead],[position],[faktor],[ziffervar],[text],[inserted]
                           FROM [fdm_rgpos]
                           WHERE [patid] = { patientID }";

                actions.AddRange(_businessApi.DataSource.ExecuteList(SqlCommand.CreateCommand(query, (x) => new Noah4Action(x.ToRecord()))));

                query = $@"SELECT [fdm_terim].[patid], [tdatum], [ttime], [vtime], [rtext], [mitarbeiter], [abrechnung], [termid], [terimstatus], [basistermid], [tblock]
                           FROM [fdm_terim]
                           WHERE [patid] = { patientID }";

                actions.AddRange(_businessApi.DataSource.ExecuteList(SqlCommand.CreateCommand(query, (x) => new Noah4Action(x.ToRecord()))));
            }
            catch (Exception ex)
            {
                // Continue Export
                Exception = ex;
            }

            // After a failure, the rows gathered before the failing query are still returned and
            // the later tables are skipped. The caller sees the error only through Exception.
            return actions;
        }

        /// <summary>
        /// Same seven tables, but each query adds a constant [tableid] column whose value differs
        /// between tables, and rows go through DatabaseCommandHandler. Only fdm_logbuch is read in
        /// pages of _maxActionsPerPatient rows; all rows still end up in one list.
        /// </summary>
        private List<Noah4Action> GetActionsForPatientOneByOne(int patientID)
        {
            var actions = new List<Noah4Action>();

            try
            {
                var query = $@"SELECT [fdm_akt].[pat_nr] AS [patid], 56B3C2010000000000000 AS [tableid], [kassen_nr], [referenz], [akt_uk], [akt_person_uk], [aktenteile], [syncact], [aktdst], [aktdatum], [aktjahr], [akttime], [akttimestamp], [akttimesec], [akttext],
                                [aktkey], [user_uk], [mdb_modified], [stapel], [nfd_typ_ken], [nfd_ext], [nfd_file], [scan_diagnose], [scan_behandlung], [szeit], [s_ken], [a_ken], [ex], [pk3], [aktlen],
                                [x_ken], [x_pfad]
                                  FROM [fdm_akt]
                                  WHERE [pat_nr]={patientID};";

                actions.AddRange(_businessApi.DataSource.ExecuteList(SqlCommand.CreateCommand(query, DatabaseCommandHandler)).Cast<Noah4Action>());

                query = $@"SELECT [fdm_histakt].[pat_nr] AS [patid], 7E35C9940000000000000 AS [tableid], [h_nr], [h_datum], [h_user_uk], [kassen_nr], [referenz], [akt_uk], [akt_person_uk], [aktenteile], [syncact], [aktdst], [aktdatum], [aktjahr], [akttime], [akttimestamp], [akttimesec],
                                [akttext], [mdb_modified], [stapel], [nfd_typ_ken], [nfd_ext], [nfd_file], [scan_diagnose], [scan_behandlung], [szeit], [s_ken], [a_ken], [ex], [pk3], [aktlen], [x_ken], [x_pfad]
                          FROM [fdm_histakt]
                          WHERE [pat_nr] = { patientID }";
                actions.AddRange(_businessApi.DataSource.ExecuteList(SqlCommand.CreateCommand(query, DatabaseCommandHandler)).Cast<Noah4Action>());

                var countQuery = $"SELECT COUNT(*) FROM [fdm_logbuch] WHERE [patid] = { patientID }";

                // Number of log pages, rounded up. Example: 250 rows with a limit of 100 gives
                // 2.5, so 3 pages at offsets 0, 100 and 200. 0 rows gives 0 pages and no log
                // query.
                var partCount = (int)Math.Ceiling((double)_businessApi.DataSource.ExecuteSingle(SqlCommand.CreateCommand(countQuery, (x) => (int)x)) / _maxActionsPerPatient);

                for (var part = 0; part < partCount; ++part)
                {
                    // Ordering by patid, dstamp and stime gives the offsets a fixed sequence of
                    // rows to step through.
                    query = $@"SELECT [fdm_logbuch].[patid], [id] AS [logid], 39FA34AC0000000000000 AS [tableid], [user_uk], [dstamp], [stime], [logtext], [logtag], [mdb_modified]
                           FROM [fdm_logbuch]
                           WHERE [patid] = { patientID }
                           ORDER BY [patid],[dstamp],[stime]
                           OFFSET { part * _maxActionsPerPatient } ROWS
                           FETCH NEXT { _maxActionsPerPatient } ROWS ONLY";
                    actions.AddRange(_businessApi.DataSource.ExecuteList(SqlCommand.CreateCommand(query, DatabaseCommandHandler)).Cast<Noah4Action>());
                }

                query = $@"SELECT [fdm_rdocs].[patid], 5480F5FFFFFFFFFFFFFFF AS [tableid], [rdoc_nr], [kid], [rdoc_seite], [die_datum], [mitarbeiter], [zeit], [empfaenger], [CODE39FA34AC], [CODE56B3C201], [CODE7E35C994]
                           FROM [fdm_rdocs]
                           WHERE [patid] = { patientID }";
                actions.AddRange(_businessApi.DataSource.ExecuteList(SqlCommand.CreateCommand(query, DatabaseCommandHandler)).Cast<Noah4Action>());

                query = $@"SELECT [fdm_rechn].[patid], 580D33220F0F00000000F AS [tableid], [nr], [fdatum], [ktraeger], [kassen_nr], [kasse], [kostgr2], [kostgrngr], [info], [chead], [inserted], [belart]
                           FROM [fdm_rechn]
                           WHERE [patid] = { patientID }";
                actions.AddRange(_businessApi.DataSource.ExecuteList(SqlCommand.CreateCommand(query, DatabaseCommandHandler)).Cast<Noah4Action>());

                query = $@"SELECT [patid], 58265EDBFFFFFFEB000F0 AS [tableid], [rechnnr] AS [rechnungsnr], [posid], [chead], [position], [faktor], [ziffervar], [text], [inserted]
                           FROM [fdm_rgpos]
                           WHERE [patid] = { patientID }";
                actions.AddRange(_businessApi.DataSource.ExecuteList(SqlCommand.CreateCommand(query, DatabaseCommandHandler)).Cast<Noah4Action>());

                query = $@"SELECT [fdm_terim].[patid], 59C40106FFFFFFFFF0000 AS [tableid], [tdatum], [ttime], [vtime], [rtext], [mitarbeiter], [abrechnung], [termid], [terimstatus], [basistermid], [tblock]
                           FROM [fdm_terim]
                           WHERE [patid] = { patientID }";
                actions.AddRange(_businessApi.DataSource.ExecuteList(SqlCommand.CreateCommand(query, DatabaseCommandHandler)).Cast<Noah4Action>());
            }
            catch (Exception ex)
            {
                // Continue Export
                Exception = ex;
            }

            // As in the all-at-once variant, a failure keeps the earlier rows, skips the rest and
            // leaves the error in Exception.
            return actions;
        }

        /// <summary>
        /// Row callback with an object signature. The argument must be an IDataRecord, and the
        /// results are cast back with Cast&lt;Noah4Action&gt;.
        /// </summary>
        private object DatabaseCommandHandler(object cmd)
        {
            return new Noah4Action(((IDataRecord)cmd).ToRecord());
        }

        /// <summary>
        /// Returns the writer's dictionary itself, so later failures show up in it. Each entry maps
        /// a patient id to a message.
        /// </summary>
        public Dictionary<int, string> GetAllFailedExportPatientIds()
        {
            return _nhaxMultiWriter.FailedExportPatientIds;
        }
    }
}
