-- The practice database of the stand-in: the eight tables that the exporter reads, with the
-- columns that its queries name. Patient ids are INT, mdb_modified is DATETIME, the rest is TEXT.

CREATE TABLE `fdm_pat` (
  `patid` INT NOT NULL PRIMARY KEY, `dstamp` TEXT, `kennung` TEXT, `pattype_uk` TEXT, `titul` TEXT,
  `vorname` TEXT, `name` TEXT, `namenszusatz` TEXT, `str` TEXT, `str_hausnr` TEXT,
  `str_zusatz` TEXT, `plz` TEXT, `ort` TEXT, `ortei1` TEXT, `ortei2` TEXT, `plzei1` TEXT,
  `plzei2` TEXT, `plzfach` TEXT, `postfach` TEXT, `bundesland` TEXT, `tel` TEXT, `fax` TEXT,
  `kvnr` TEXT, `versnr` TEXT, `ktn` TEXT, `ikz` TEXT, `iknr` TEXT, `versichertentyp` TEXT,
  `vers_status` TEXT, `pvs` TEXT, `familien_mitversichert` TEXT, `kv_uk` TEXT, `eintritt` TEXT,
  `pat_euro_vermerk` TEXT, `pat_euro_datum` TEXT, `pat_euro_praxis` TEXT, `rebu_hinweis` TEXT,
  `rebu_datum` TEXT, `rebu_praxis` TEXT, `bank_name` TEXT, `bank_blz` TEXT, `bank_kto` TEXT,
  `ueberweis_status` TEXT, `ueberweis_text` TEXT, `schufa_status` TEXT, `rechnung_betrag` TEXT,
  `zaehler_beruf` TEXT, `zaehler_fax` TEXT, `verzicht_unterschrift` TEXT, `verzicht_umfang` TEXT,
  `gebdat` TEXT, `anrede` TEXT, `zuzahlungsstatus_uk` TEXT, `austritt` TEXT, `geburtsort` TEXT,
  `verzicht_datum` TEXT, `krankenkasse` TEXT, `kosten_uk` TEXT, `vk_prozent` TEXT,
  `rechnungsfrequenz` TEXT, `kvk_ke` TEXT, `kvk_karte` TEXT, `ste_kz` TEXT,
  `telefon_sonstiges` TEXT, `email` TEXT, `last_edit_user_uk` TEXT, `werber_uk` TEXT,
  `ausweistyp_uk` TEXT, `ausweisnummer` TEXT, `fam_privatvers_uk` TEXT, `abrechnung_uk` TEXT,
  `empfehlung_uk` TEXT, `ausl_kz` TEXT, `bearbeitende_stelle` TEXT, `eheschliesung` TEXT,
  `verstorben` TEXT, `verstorben_datum` TEXT, `faelligkeit` TEXT, `mahnkosten` TEXT,
  `debitoren_nummer` TEXT, `geaendert_am` TEXT, `geaendert_von` TEXT, `schreibverbot` TEXT,
  `schreibverbot_von` TEXT, `schreibverbot_am` TEXT, `verlegt_nach` TEXT, `verlegt_am` TEXT,
  `verlegt_von` TEXT, `verlegt_grund` TEXT, `patstatus` TEXT, `patvoll_cp` TEXT,
  `patvoll_le_kdnr` TEXT, `rp_frist` TEXT, `mdb_modified` DATETIME, `patinserted` TEXT,
  `nhax_last_update` TEXT, `security_provider_uk` TEXT, `security_userken` TEXT,
  `security_department_uk` TEXT
);

CREATE TABLE `fdm_akt` (
  `pat_nr` INT, `kassen_nr` TEXT, `referenz` TEXT, `akt_uk` TEXT, `akt_person_uk` TEXT,
  `aktenteile` TEXT, `syncact` TEXT, `aktdst` TEXT, `aktdatum` TEXT, `aktjahr` TEXT, `akttime` TEXT,
  `akttimestamp` TEXT, `akttimesec` TEXT, `akttext` TEXT, `aktkey` TEXT, `user_uk` TEXT,
  `mdb_modified` DATETIME, `stapel` TEXT, `nfd_typ_ken` TEXT, `nfd_ext` TEXT, `nfd_file` TEXT,
  `scan_diagnose` TEXT, `scan_behandlung` TEXT, `szeit` TEXT, `s_ken` TEXT, `a_ken` TEXT,
  `---hier aktidx.ex aktlen.pk3` TEXT, `aktlen` TEXT, `x_ken` TEXT, `x_pfad` TEXT, `ex` TEXT,
  `pk3` TEXT
);

CREATE TABLE `fdm_histakt` (
  `pat_nr` INT, `h_nr` TEXT, `h_datum` TEXT, `h_user_uk` TEXT, `kassen_nr` TEXT, `referenz` TEXT,
  `akt_uk` TEXT, `akt_person_uk` TEXT, `aktenteile` TEXT, `syncact` TEXT, `aktdst` TEXT,
  `aktdatum` TEXT, `aktjahr` TEXT, `akttime` TEXT, `akttimestamp` TEXT, `akttimesec` TEXT,
  `akttext` TEXT, `mdb_modified` DATETIME, `stapel` TEXT, `nfd_typ_ken` TEXT, `nfd_ext` TEXT,
  `nfd_file` TEXT, `scan_diagnose` TEXT, `scan_behandlung` TEXT, `szeit` TEXT, `s_ken` TEXT,
  `a_ken` TEXT, `x_ken` TEXT, `x_pfad` TEXT, `ex` TEXT, `pk3` TEXT, `aktlen` TEXT
);

CREATE TABLE `fdm_logbuch` (
  `patid` INT, `id` TEXT, `user_uk` TEXT, `dstamp` TEXT, `stime` TEXT, `logtext` TEXT,
  `logtag` TEXT, `mdb_modified` DATETIME
);

CREATE TABLE `fdm_rdocs` (
  `patid` INT, `rdoc_nr` TEXT, `kid` TEXT, `rdoc_seite` TEXT, `die_datum` TEXT, `mitarbeiter` TEXT,
  `zeit` TEXT, `empfaenger` TEXT, `CODE39FA34AC` TEXT, `CODE56B3C201` TEXT, `CODE7E35C994` TEXT
);

CREATE TABLE `fdm_rechn` (
  `patid` INT, `nr` TEXT, `fdatum` TEXT, `ktraeger` TEXT, `kassen_nr` TEXT, `kasse` TEXT,
  `kostgr2` TEXT, `kostgrngr` TEXT, `info` TEXT, `chead` TEXT, `inserted` TEXT, `belart` TEXT
);

CREATE TABLE `fdm_rgpos` (
  `patid` INT, `rechnnr` TEXT, `posid` TEXT, `chead` TEXT, `position` TEXT, `faktor` TEXT,
  `ziffervar` TEXT, `text` TEXT, `inserted` TEXT
);

CREATE TABLE `fdm_terim` (
  `patid` INT, `tdatum` TEXT, `ttime` TEXT, `vtime` TEXT, `rtext` TEXT, `mitarbeiter` TEXT,
  `abrechnung` TEXT, `termid` TEXT, `terimstatus` TEXT, `basistermid` TEXT, `tblock` TEXT
);
