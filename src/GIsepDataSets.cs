// Typed ADO.NET data sets of the ISEP interface: the message data set and the five code lists.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using Telvovio.General;

namespace Telvovio.Isep.Interface
{
    /// <summary>
    /// Shared plumbing of a typed table: typed count, indexer and enumeration, column declaration
    /// and adding a row from G values (a null G reference stores DBNull).
    /// </summary>
    public abstract class GIsepTypedTable<TRow> : DataTable, IEnumerable<TRow>
        where TRow : DataRow
    {
        /// <summary>
        /// Shorthands for the CLR column types: cells hold plain short, int, decimal, DateTime,
        /// string or byte[] values, and the G types appear only in the row accessors and Add
        /// methods.
        /// </summary>
        protected static readonly Type S = typeof(string);
        protected static readonly Type I16 = typeof(short);
        protected static readonly Type I32 = typeof(int);
        protected static readonly Type DEC = typeof(decimal);
        protected static readonly Type D = typeof(DateTime);
        protected static readonly Type BIN = typeof(byte[]);

        /// <summary>
        /// The name given here is the key GIsepDataSetDataSet uses in Tables[...] for its typed
        /// accessors, so both strings must stay equal.
        /// </summary>
        protected GIsepTypedTable(string tableName)
            : base(tableName)
        {
        }

        /// <summary>
        /// Like Rows.Count, this also counts rows marked Deleted that have not been accepted yet;
        /// the indexer and enumerator return them too, and reading their cells throws
        /// DeletedRowInaccessibleException.
        /// </summary>
        public int Count => Rows.Count;

        /// <summary>
        /// The cast holds because every table class here overrides NewRowFromBuilder to create
        /// TRow, so every row of the table has that type.
        /// </summary>
        public TRow this[int index] => (TRow)Rows[index];

        public IEnumerator<TRow> GetEnumerator()
        {
            foreach (DataRow row in Rows)
            {
                yield return (TRow)row;
            }
        }

        /// <summary>
        /// Non-generic callers, such as foreach over IEnumerable or LINQ's Cast, get the same typed
        /// iterator.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Tells DataTable the row class; together with NewRowFromBuilder it makes NewRow and
        /// Rows.Add produce TRow instances, which the casts above rely on.
        /// </summary>
        protected override Type GetRowType() => typeof(TRow);

        /// <summary>
        /// Columns are appended in argument order, and that order is the position AddRow and
        /// Rows.Add(object[]) fill; a repeated name throws DuplicateNameException, and with no
        /// DefaultValue set a cell never filled holds DBNull.
        /// </summary>
        protected void AddColumns(params (string Name, Type Type)[] columns)
        {
            foreach ((string name, Type type) in columns)
            {
                Columns.Add(new DataColumn(name, type) { AllowDBNull = true });
            }
        }

        /// <summary>
        /// Positional: values[0] goes to the first declared column, and so on. Fewer values than
        /// columns leave the rest DBNull; more values than columns make Rows.Add throw
        /// ArgumentException. Example: AddIspsblkRow passes eight values for the eight Ispsblk
        /// columns.
        /// </summary>
        protected TRow AddRow(params IGDbType[] values)
        {
            object[] cells = new object[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                cells[i] = GIsepTypedRow.ToCell(values[i]);
            }
            // Rows.Add creates the row through NewRowFromBuilder, so the cast to TRow holds.
            return (TRow)Rows.Add(cells);
        }
    }

    /// <summary>
    /// Shared plumbing of a typed row: the properties are named like their columns, so the helpers
    /// take the column name from the calling property. A getter returns a new G value (DBNull gives
    /// a null value); a setter stores the value's DbValue.
    /// </summary>
    public abstract class GIsepTypedRow : DataRow
    {
        /// <summary>
        /// Rows are created by their table, which passes the builder through NewRowFromBuilder; the
        /// row classes below have internal constructors, so code outside this assembly gets rows
        /// only from a table.
        /// </summary>
        protected GIsepTypedRow(DataRowBuilder builder)
            : base(builder)
        {
        }

        /// <summary>
        /// Shared by AddRow and Set, so both write the same cell content for the same G value.
        /// </summary>
        internal static object ToCell(IGDbType value) => value == null ? DBNull.Value : value.DbValue;

        /// <summary>
        /// The caller's property name is the column name, so IspsosoRow.jmeno reads this["jmeno"];
        /// a property whose name matches no column throws ArgumentException on first access. Each
        /// read creates a new T.
        /// </summary>
        protected T Get<T>([CallerMemberName] string column = null)
            where T : IGDbType, new()
        {
            T value = new T();
            value.DbValue = this[column];
            return value;
        }

        /// <summary>
        /// Called from a property setter, so the column is again the property's name; assigning
        /// null to such a property stores DBNull.
        /// </summary>
        protected void Set(IGDbType value, [CallerMemberName] string column = null)
        {
            this[column] = ToCell(value);
        }

        /// <summary>
        /// The as cast gives null both for DBNull and for a cell that does not hold a byte array.
        /// </summary>
        protected byte[] GetBytes([CallerMemberName] string column = null) => this[column] as byte[];

        protected void SetBytes(byte[] value, [CallerMemberName] string column = null)
        {
            // The cast to object lets ?? choose between byte[] and DBNull, which share no other
            // common type.
            this[column] = (object)value ?? DBNull.Value;
        }
    }

    /// <summary>
    /// The data of one ISEP message: the audit request (Ispsreq), the person (Ispsoso), the
    /// proceedings (Ispsorg), the qualifications (Ispspar), the sanctions (Ispssnk), the ticket
    /// numbers (Ispsblk) and the extract summary (Ispsopi).
    /// </summary>
    public class GIsepDataSetDataSet : DataSet
    {
        /// <summary>
        /// Table order here is the order of Tables and of WriteXml output. No primary keys or
        /// DataRelations are declared, so the zprava_isep and poradi_* columns shared by the tables
        /// are not checked, and duplicate or dangling values are accepted.
        /// </summary>
        public GIsepDataSetDataSet()
        {
            DataSetName = "GIsepDataSetDataSet";
            Tables.Add(new IspsreqDataTable());
            Tables.Add(new IspsosoDataTable());
            Tables.Add(new IspsorgDataTable());
            Tables.Add(new IspsparDataTable());
            Tables.Add(new IspssnkDataTable());
            Tables.Add(new IspsblkDataTable());
            Tables.Add(new IspsopiDataTable());
        }

        /// <summary>
        /// Each accessor looks its table up by name on every call; the cast relies on the
        /// constructor having added the typed table under that name.
        /// </summary>
        public IspsreqDataTable Ispsreq => (IspsreqDataTable)Tables["Ispsreq"];
        public IspsosoDataTable Ispsoso => (IspsosoDataTable)Tables["Ispsoso"];
        public IspsorgDataTable Ispsorg => (IspsorgDataTable)Tables["Ispsorg"];
        public IspsparDataTable Ispspar => (IspsparDataTable)Tables["Ispspar"];
        public IspssnkDataTable Ispssnk => (IspssnkDataTable)Tables["Ispssnk"];
        public IspsblkDataTable Ispsblk => (IspsblkDataTable)Tables["Ispsblk"];
        public IspsopiDataTable Ispsopi => (IspsopiDataTable)Tables["Ispsopi"];

        /// <summary>
        /// Twenty columns; unlike the other tables of this data set it has no typed Add method, so
        /// rows are added with NewRow or Rows.Add(object[]) in the column order below.
        /// </summary>
        public class IspsreqDataTable : GIsepTypedTable<IspsreqRow>
        {
            public IspsreqDataTable()
                : base("Ispsreq")
            {
                // pdf is the only binary column of the data set; typ_req and typ_duv are stored as
                // short.
                AddColumns(
                    ("zprava_isep", S), ("cas_vytv_req", D), ("agenda", S), ("agendova_role", S), ("ovm", S),
                    ("uzivatel", S), ("duvod_ucel", S), ("typ_req", I16), ("pozadavek_uid", S), ("prestupek_id", S),
                    ("evidencni_cislo", S), ("cas_vytv_res", D), ("typ_duv", I16), ("ixs_esu", S), ("ixp", S),
                    ("aktivita", I16), ("dat_zmena", D), ("zmenu_prov", S), ("typ_duv_txt", S), ("pdf", BIN));
            }

            /// <summary>
            /// CreateInstance lets Clone and Copy return an IspsreqDataTable, and NewRowFromBuilder
            /// makes every row an IspsreqRow; each table below overrides both in the same way.
            /// </summary>
            protected override DataTable CreateInstance() => new IspsreqDataTable();
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new IspsreqRow(builder);
        }

        /// <summary>
        /// Typed properties cover only four of the twenty columns; the others are read as
        /// this["name"] and hold plain CLR values or DBNull.
        /// </summary>
        public class IspsreqRow : GIsepTypedRow
        {
            internal IspsreqRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public GString zprava_isep { get => Get<GString>(); set => Set(value); }
            public GInt16 typ_req { get => Get<GInt16>(); set => Set(value); }
            public GString prestupek_id { get => Get<GString>(); set => Set(value); }
            /// <summary>
            /// pdf does not go through a G type: it reads and writes the byte array directly, with
            /// null for an empty cell.
            /// </summary>
            public byte[] pdf { get => GetBytes(); set => SetBytes(value); }
        }

        public class IspsosoDataTable : GIsepTypedTable<IspsosoRow>
        {
            public IspsosoDataTable()
                : base("Ispsoso")
            {
                // Thirty-one columns, person data first and the sidlo_* columns last; aktivita,
                // dat_zmena and zmenu_prov sit in the middle, right after obc_stat_txt.
                AddColumns(
                    ("zprava_isep", S), ("poradi_oso", I32), ("aifo", S), ("jmeno", S), ("prijmeni", S),
                    ("rodne_prijmeni", S), ("rodne_cislo", S), ("datum_narozeni", D), ("mist_narokrtxt", S),
                    ("mist_narokrkod", I32), ("mist_nar_kod", I32), ("mist_nar_txt", S), ("mist_narstkod", I32),
                    ("mist_narsttxt", S), ("obc_stat_kod", I32), ("obc_stat_txt", S), ("aktivita", I16),
                    ("dat_zmena", D), ("zmenu_prov", S), ("s_prav", I16), ("ico", I32), ("nazev_osoby", S),
                    ("sidlo_obec", S), ("sidlo_ulice", S), ("sidlo_cp", S), ("sidlo_cor", S), ("sidlo_cor_p", S),
                    ("sidlo_zip", S), ("sidlo_psc", S), ("sidlo_stat_kod", I32), ("sidlo_stat_txt", S));
            }

            /// <summary>
            /// The parameters follow the column order exactly, because AddRow fills cells by
            /// position; inserting or moving a column means moving the parameter and the argument
            /// here too, or values land in the wrong cells or fail to convert.
            /// </summary>
            public IspsosoRow AddIspsosoRow(
                GString zprava_isep, GInt32 poradi_oso, GString aifo, GString jmeno, GString prijmeni,
                GString rodne_prijmeni, GString rodne_cislo, GDateTime datum_narozeni, GString mist_narokrtxt,
                GInt32 mist_narokrkod, GInt32 mist_nar_kod, GString mist_nar_txt, GInt32 mist_narstkod,
                GString mist_narsttxt, GInt32 obc_stat_kod, GString obc_stat_txt, GInt16 aktivita,
                GDateTime dat_zmena, GString zmenu_prov, GInt16 s_prav, GInt32 ico, GString nazev_osoby,
                GString sidlo_obec, GString sidlo_ulice, GString sidlo_cp, GString sidlo_cor, GString sidlo_cor_p,
                GString sidlo_zip, GString sidlo_psc, GInt32 sidlo_stat_kod, GString sidlo_stat_txt)
            {
                return AddRow(
                    zprava_isep, poradi_oso, aifo, jmeno, prijmeni, rodne_prijmeni, rodne_cislo, datum_narozeni,
                    mist_narokrtxt, mist_narokrkod, mist_nar_kod, mist_nar_txt, mist_narstkod, mist_narsttxt,
                    obc_stat_kod, obc_stat_txt, aktivita, dat_zmena, zmenu_prov, s_prav, ico, nazev_osoby, sidlo_obec,
                    sidlo_ulice, sidlo_cp, sidlo_cor, sidlo_cor_p, sidlo_zip, sidlo_psc, sidlo_stat_kod,
                    sidlo_stat_txt);
            }

            protected override DataTable CreateInstance() => new IspsosoDataTable();
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new IspsosoRow(builder);
        }

        public class IspsosoRow : GIsepTypedRow
        {
            internal IspsosoRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            /// <summary>
            /// Properties exist for every column except aktivita, dat_zmena and zmenu_prov; the
            /// same holds for the Ispsorg, Ispspar, Ispssnk and Ispsblk rows below.
            /// </summary>
            public GString zprava_isep { get => Get<GString>(); set => Set(value); }
            public GInt32 poradi_oso { get => Get<GInt32>(); set => Set(value); }
            public GString aifo { get => Get<GString>(); set => Set(value); }
            public GString jmeno { get => Get<GString>(); set => Set(value); }
            public GString prijmeni { get => Get<GString>(); set => Set(value); }
            public GString rodne_prijmeni { get => Get<GString>(); set => Set(value); }
            public GString rodne_cislo { get => Get<GString>(); set => Set(value); }
            public GDateTime datum_narozeni { get => Get<GDateTime>(); set => Set(value); }
            public GString mist_narokrtxt { get => Get<GString>(); set => Set(value); }
            public GInt32 mist_narokrkod { get => Get<GInt32>(); set => Set(value); }
            public GInt32 mist_nar_kod { get => Get<GInt32>(); set => Set(value); }
            public GString mist_nar_txt { get => Get<GString>(); set => Set(value); }
            public GInt32 mist_narstkod { get => Get<GInt32>(); set => Set(value); }
            public GString mist_narsttxt { get => Get<GString>(); set => Set(value); }
            public GInt32 obc_stat_kod { get => Get<GInt32>(); set => Set(value); }
            public GString obc_stat_txt { get => Get<GString>(); set => Set(value); }
            public GInt16 s_prav { get => Get<GInt16>(); set => Set(value); }
            public GInt32 ico { get => Get<GInt32>(); set => Set(value); }
            public GString nazev_osoby { get => Get<GString>(); set => Set(value); }
            public GString sidlo_obec { get => Get<GString>(); set => Set(value); }
            public GString sidlo_ulice { get => Get<GString>(); set => Set(value); }
            public GString sidlo_cp { get => Get<GString>(); set => Set(value); }
            public GString sidlo_cor { get => Get<GString>(); set => Set(value); }
            public GString sidlo_cor_p { get => Get<GString>(); set => Set(value); }
            public GString sidlo_zip { get => Get<GString>(); set => Set(value); }
            public GString sidlo_psc { get => Get<GString>(); set => Set(value); }
            public GInt32 sidlo_stat_kod { get => Get<GInt32>(); set => Set(value); }
            public GString sidlo_stat_txt { get => Get<GString>(); set => Set(value); }
        }

        public class IspsorgDataTable : GIsepTypedTable<IspsorgRow>
        {
            public IspsorgDataTable()
                : base("Ispsorg")
            {
                // Seventeen columns; zaplaceno and typ_org_isep are stored as short.
                AddColumns(
                    ("zprava_isep", S), ("poradi_oso", I32), ("poradi_org", I32), ("typ_org_isep", I16),
                    ("oznaceni", S), ("sidlo", S), ("cj", S), ("dat_rozhodnuti", D), ("dat_prm", D), ("ure_jmeno", S),
                    ("ure_prijmeni", S), ("ure_cislo", S), ("ure_funkce", S), ("zaplaceno", I16), ("aktivita", I16),
                    ("dat_zmena", D), ("zmenu_prov", S));
            }

            public IspsorgRow AddIspsorgRow(
                GString zprava_isep, GInt32 poradi_oso, GInt32 poradi_org, GInt16 typ_org_isep, GString oznaceni,
                GString sidlo, GString cj, GDateTime dat_rozhodnuti, GDateTime dat_prm, GString ure_jmeno,
                GString ure_prijmeni, GString ure_cislo, GString ure_funkce, GInt16 zaplaceno, GInt16 aktivita,
                GDateTime dat_zmena, GString zmenu_prov)
            {
                // Same positional rule as AddIspsosoRow: seventeen values in column order.
                return AddRow(
                    zprava_isep, poradi_oso, poradi_org, typ_org_isep, oznaceni, sidlo, cj, dat_rozhodnuti, dat_prm,
                    ure_jmeno, ure_prijmeni, ure_cislo, ure_funkce, zaplaceno, aktivita, dat_zmena, zmenu_prov);
            }

            protected override DataTable CreateInstance() => new IspsorgDataTable();
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new IspsorgRow(builder);
        }

        public class IspsorgRow : GIsepTypedRow
        {
            internal IspsorgRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public GString zprava_isep { get => Get<GString>(); set => Set(value); }
            public GInt32 poradi_oso { get => Get<GInt32>(); set => Set(value); }
            public GInt32 poradi_org { get => Get<GInt32>(); set => Set(value); }
            public GInt16 typ_org_isep { get => Get<GInt16>(); set => Set(value); }
            public GString oznaceni { get => Get<GString>(); set => Set(value); }
            public GString sidlo { get => Get<GString>(); set => Set(value); }
            public GString cj { get => Get<GString>(); set => Set(value); }
            public GDateTime dat_rozhodnuti { get => Get<GDateTime>(); set => Set(value); }
            public GDateTime dat_prm { get => Get<GDateTime>(); set => Set(value); }
            public GString ure_jmeno { get => Get<GString>(); set => Set(value); }
            public GString ure_prijmeni { get => Get<GString>(); set => Set(value); }
            public GString ure_cislo { get => Get<GString>(); set => Set(value); }
            public GString ure_funkce { get => Get<GString>(); set => Set(value); }
            public GInt16 zaplaceno { get => Get<GInt16>(); set => Set(value); }
        }

        public class IspsparDataTable : GIsepTypedTable<IspsparRow>
        {
            public IspsparDataTable()
                : base("Ispspar")
            {
                // novela_zakona and bod come after aktivita, dat_zmena and zmenu_prov, so they are
                // also the last two parameters of AddIspsparRow.
                AddColumns(
                    ("zprava_isep", S), ("poradi_oso", I32), ("poradi_org", I32), ("poradi_par", I32), ("zakon", S),
                    ("paragraf", S), ("odstavec", I16), ("pismeno", S), ("typ_zav", I16), ("aktivita", I16),
                    ("dat_zmena", D), ("zmenu_prov", S), ("novela_zakona", S), ("bod", S));
            }

            public IspsparRow AddIspsparRow(
                GString zprava_isep, GInt32 poradi_oso, GInt32 poradi_org, GInt32 poradi_par, GString zakon,
                GString paragraf, GInt16 odstavec, GString pismeno, GInt16 typ_zav, GInt16 aktivita,
                GDateTime dat_zmena, GString zmenu_prov, GString novela_zakona, GString bod)
            {
                return AddRow(
                    zprava_isep, poradi_oso, poradi_org, poradi_par, zakon, paragraf, odstavec, pismeno, typ_zav,
                    aktivita, dat_zmena, zmenu_prov, novela_zakona, bod);
            }

            protected override DataTable CreateInstance() => new IspsparDataTable();
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new IspsparRow(builder);
        }

        public class IspsparRow : GIsepTypedRow
        {
            internal IspsparRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public GString zprava_isep { get => Get<GString>(); set => Set(value); }
            public GInt32 poradi_oso { get => Get<GInt32>(); set => Set(value); }
            public GInt32 poradi_org { get => Get<GInt32>(); set => Set(value); }
            public GInt32 poradi_par { get => Get<GInt32>(); set => Set(value); }
            public GString zakon { get => Get<GString>(); set => Set(value); }
            public GString paragraf { get => Get<GString>(); set => Set(value); }
            public GInt16 odstavec { get => Get<GInt16>(); set => Set(value); }
            public GString pismeno { get => Get<GString>(); set => Set(value); }
            public GInt16 typ_zav { get => Get<GInt16>(); set => Set(value); }
            public GString novela_zakona { get => Get<GString>(); set => Set(value); }
            public GString bod { get => Get<GString>(); set => Set(value); }
        }

        public class IspssnkDataTable : GIsepTypedTable<IspssnkRow>
        {
            public IspssnkDataTable()
                : base("Ispssnk")
            {
                // castka is the only decimal column in the data set and is set through GDecimal;
                // mena_sis_aaa is the last column and so the last Add parameter.
                AddColumns(
                    ("zprava_isep", S), ("poradi_oso", I32), ("poradi_org", I32), ("poradi_snk", I32),
                    ("typ_snk", I16), ("dat_amnestie", D), ("castka", DEC), ("druh_zakazu", S),
                    ("pocet_jednotek", I16), ("typ_udj", I16), ("dat_ukonceni", D), ("dat_upusteno", D),
                    ("misto_zakazu", S), ("omez_opatreni", S), ("aktivita", I16), ("dat_zmena", D), ("zmenu_prov", S),
                    ("mena_sis_aaa", S));
            }

            public IspssnkRow AddIspssnkRow(
                GString zprava_isep, GInt32 poradi_oso, GInt32 poradi_org, GInt32 poradi_snk, GInt16 typ_snk,
                GDateTime dat_amnestie, GDecimal castka, GString druh_zakazu, GInt16 pocet_jednotek,
                GInt16 typ_udj, GDateTime dat_ukonceni, GDateTime dat_upusteno, GString misto_zakazu,
                GString omez_opatreni, GInt16 aktivita, GDateTime dat_zmena, GString zmenu_prov,
                GString mena_sis_aaa)
            {
                return AddRow(
                    zprava_isep, poradi_oso, poradi_org, poradi_snk, typ_snk, dat_amnestie, castka, druh_zakazu,
                    pocet_jednotek, typ_udj, dat_ukonceni, dat_upusteno, misto_zakazu, omez_opatreni, aktivita,
                    dat_zmena, zmenu_prov, mena_sis_aaa);
            }

            protected override DataTable CreateInstance() => new IspssnkDataTable();
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new IspssnkRow(builder);
        }

        public class IspssnkRow : GIsepTypedRow
        {
            internal IspssnkRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public GString zprava_isep { get => Get<GString>(); set => Set(value); }
            public GInt32 poradi_oso { get => Get<GInt32>(); set => Set(value); }
            public GInt32 poradi_org { get => Get<GInt32>(); set => Set(value); }
            public GInt32 poradi_snk { get => Get<GInt32>(); set => Set(value); }
            public GInt16 typ_snk { get => Get<GInt16>(); set => Set(value); }
            public GDateTime dat_amnestie { get => Get<GDateTime>(); set => Set(value); }
            public GDecimal castka { get => Get<GDecimal>(); set => Set(value); }
            public GString druh_zakazu { get => Get<GString>(); set => Set(value); }
            public GInt16 pocet_jednotek { get => Get<GInt16>(); set => Set(value); }
            public GInt16 typ_udj { get => Get<GInt16>(); set => Set(value); }
            public GDateTime dat_ukonceni { get => Get<GDateTime>(); set => Set(value); }
            public GDateTime dat_upusteno { get => Get<GDateTime>(); set => Set(value); }
            public GString misto_zakazu { get => Get<GString>(); set => Set(value); }
            public GString omez_opatreni { get => Get<GString>(); set => Set(value); }
            public GString mena_sis_aaa { get => Get<GString>(); set => Set(value); }
        }

        public class IspsblkDataTable : GIsepTypedTable<IspsblkRow>
        {
            public IspsblkDataTable()
                : base("Ispsblk")
            {
                // Eight columns, the fewest among the message tables.
                AddColumns(
                    ("zprava_isep", S), ("poradi_oso", I32), ("poradi_org", I32), ("poradi_blk", I32),
                    ("cislo_bloku", S), ("aktivita", I16), ("dat_zmena", D), ("zmenu_prov", S));
            }

            /// <summary>
            /// Example: AddIspsblkRow(z, o, g, p, b, null, null, null) fills the first five cells
            /// and stores DBNull in aktivita, dat_zmena and zmenu_prov.
            /// </summary>
            public IspsblkRow AddIspsblkRow(
                GString zprava_isep, GInt32 poradi_oso, GInt32 poradi_org, GInt32 poradi_blk, GString cislo_bloku,
                GInt16 aktivita, GDateTime dat_zmena, GString zmenu_prov)
            {
                return AddRow(
                    zprava_isep, poradi_oso, poradi_org, poradi_blk, cislo_bloku, aktivita, dat_zmena, zmenu_prov);
            }

            protected override DataTable CreateInstance() => new IspsblkDataTable();
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new IspsblkRow(builder);
        }

        public class IspsblkRow : GIsepTypedRow
        {
            internal IspsblkRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public GString zprava_isep { get => Get<GString>(); set => Set(value); }
            public GInt32 poradi_oso { get => Get<GInt32>(); set => Set(value); }
            public GInt32 poradi_org { get => Get<GInt32>(); set => Set(value); }
            public GInt32 poradi_blk { get => Get<GInt32>(); set => Set(value); }
            public GString cislo_bloku { get => Get<GString>(); set => Set(value); }
        }

        public class IspsopiDataTable : GIsepTypedTable<IspsopiRow>
        {
            public IspsopiDataTable()
                : base("Ispsopi")
            {
                // Eighteen columns and no aktivita, dat_zmena or zmenu_prov; it repeats key, law
                // and decision columns also found in Ispspar and Ispsorg and adds the *_txt text
                // columns.
                AddColumns(
                    ("zprava_isep", S), ("poradi_oso", I32), ("poradi_org", I32), ("poradi_par", I32), ("zakon", S),
                    ("paragraf", S), ("odstavec", I16), ("pismeno", S), ("typ_zav", I16), ("typ_zav_txt", S),
                    ("popis_prestupku", S), ("dat_rozhodnuti", D), ("dat_prm", D), ("oznaceni", S), ("sidlo", S),
                    ("sankce_txt", S), ("typ_org_isep", I16), ("typ_org_isep_txt", S));
            }

            public IspsopiRow AddIspsopiRow(
                GString zprava_isep, GInt32 poradi_oso, GInt32 poradi_org, GInt32 poradi_par, GString zakon,
                GString paragraf, GInt16 odstavec, GString pismeno, GInt16 typ_zav, GString typ_zav_txt,
                GString popis_prestupku, GDateTime dat_rozhodnuti, GDateTime dat_prm, GString oznaceni,
                GString sidlo, GString sankce_txt, GInt16 typ_org_isep, GString typ_org_isep_txt)
            {
                // Eighteen values in column order, as AddRow requires.
                return AddRow(
                    zprava_isep, poradi_oso, poradi_org, poradi_par, zakon, paragraf, odstavec, pismeno, typ_zav,
                    typ_zav_txt, popis_prestupku, dat_rozhodnuti, dat_prm, oznaceni, sidlo, sankce_txt, typ_org_isep,
                    typ_org_isep_txt);
            }

            protected override DataTable CreateInstance() => new IspsopiDataTable();
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new IspsopiRow(builder);
        }

        public class IspsopiRow : GIsepTypedRow
        {
            internal IspsopiRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            /// <summary>
            /// Only typ_zav and the four text columns have typed properties; the other thirteen
            /// columns are read by name.
            /// </summary>
            public GInt16 typ_zav { get => Get<GInt16>(); set => Set(value); }
            public GString typ_zav_txt { get => Get<GString>(); set => Set(value); }
            public GString popis_prestupku { get => Get<GString>(); set => Set(value); }
            public GString sankce_txt { get => Get<GString>(); set => Set(value); }
            public GString typ_org_isep_txt { get => Get<GString>(); set => Set(value); }
        }
    }

    /// <summary>The code list vas.ispcduv: typ_duv, its text, offered flag, sort order, register XML name.</summary>
    public class GIspcduvDataSet : DataSet
    {
        /// <summary>
        /// Each code list nests its own Seznam table; the enclosing data set declares no
        /// constructor, so a new GIspcduvDataSet starts with no tables until a SeznamDataTable is
        /// added to it.
        /// </summary>
        public class SeznamDataTable : GIsepTypedTable<SeznamRow>
        {
            public SeznamDataTable()
                : base("Seznam")
            {
                // All five code lists use the table name Seznam and the same layout of key, text,
                // k_v, k_s and k_xml; only the first two column names differ.
                AddColumns(
                    ("typ_duv", I16), ("typ_duv_txt", S), ("k_v", I16), ("k_s", I16), ("k_xml", S));
            }

            protected override DataTable CreateInstance() => new SeznamDataTable();
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new SeznamRow(builder);
        }

        public class SeznamRow : GIsepTypedRow
        {
            internal SeznamRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            /// <summary>
            /// Only k_xml is typed; typ_duv, typ_duv_txt, k_v and k_s are read by name.
            /// </summary>
            public GString k_xml { get => Get<GString>(); set => Set(value); }
        }
    }

    /// <summary>
    /// Member names equal the Seznam column names. When a parameter is
    /// GFilter&lt;FilterIspcduv&gt;[], the example host parses an argument such as k_v=1 with
    /// Enum.Parse on this enum, so a name that differs in case or spelling is rejected.
    /// </summary>
    public enum FilterIspcduv
    {
        typ_duv, typ_duv_txt, k_v, k_s, k_xml
    }

    /// <summary>The code list vas.ispcorg: typ_org_isep, its text, offered flag, sort order, register XML name.</summary>
    public class GIspcorgDataSet : DataSet
    {
        public class SeznamDataTable : GIsepTypedTable<SeznamRow>
        {
            public SeznamDataTable()
                : base("Seznam")
            {
                AddColumns(
                    ("typ_org_isep", I16), ("typ_org_isep_txt", S), ("k_v", I16), ("k_s", I16), ("k_xml", S));
            }

            protected override DataTable CreateInstance() => new SeznamDataTable();
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new SeznamRow(builder);
        }

        /// <summary>
        /// No typed properties: every cell of this code list is read by column name.
        /// </summary>
        public class SeznamRow : GIsepTypedRow
        {
            internal SeznamRow(DataRowBuilder builder)
                : base(builder)
            {
            }
        }
    }

    /// <summary>
    /// Same five names as the GIspcorg Seznam columns, in column order, so the enum values 0 to 4
    /// follow that order.
    /// </summary>
    public enum FilterIspcorg
    {
        typ_org_isep, typ_org_isep_txt, k_v, k_s, k_xml
    }

    /// <summary>The code list vas.ispcsnk: typ_snk, its text, offered flag, sort order, register XML name.</summary>
    public class GIspcsnkDataSet : DataSet
    {
        public class SeznamDataTable : GIsepTypedTable<SeznamRow>
        {
            public SeznamDataTable()
                : base("Seznam")
            {
                AddColumns(
                    ("typ_snk", I16), ("typ_snk_txt", S), ("k_v", I16), ("k_s", I16), ("k_xml", S));
            }

            protected override DataTable CreateInstance() => new SeznamDataTable();
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new SeznamRow(builder);
        }

        /// <summary>
        /// Like the GIspcorg row, no typed properties.
        /// </summary>
        public class SeznamRow : GIsepTypedRow
        {
            internal SeznamRow(DataRowBuilder builder)
                : base(builder)
            {
            }
        }
    }

    /// <summary>
    /// Names and order match the GIspcsnk Seznam columns.
    /// </summary>
    public enum FilterIspcsnk
    {
        typ_snk, typ_snk_txt, k_v, k_s, k_xml
    }

    /// <summary>The code list vas.ispcudj: typ_udj, its text, offered flag, sort order, register XML name.</summary>
    public class GIspcudjDataSet : DataSet
    {
        public class SeznamDataTable : GIsepTypedTable<SeznamRow>
        {
            public SeznamDataTable()
                : base("Seznam")
            {
                AddColumns(
                    ("typ_udj", I16), ("typ_udj_txt", S), ("k_v", I16), ("k_s", I16), ("k_xml", S));
            }

            protected override DataTable CreateInstance() => new SeznamDataTable();
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new SeznamRow(builder);
        }

        /// <summary>
        /// No typed properties here either.
        /// </summary>
        public class SeznamRow : GIsepTypedRow
        {
            internal SeznamRow(DataRowBuilder builder)
                : base(builder)
            {
            }
        }
    }

    /// <summary>
    /// Names and order match the GIspcudj Seznam columns.
    /// </summary>
    public enum FilterIspcudj
    {
        typ_udj, typ_udj_txt, k_v, k_s, k_xml
    }

    /// <summary>The code list vas.ispczav: typ_zav, its text, offered flag, sort order, register XML name.</summary>
    public class GIspczavDataSet : DataSet
    {
        public class SeznamDataTable : GIsepTypedTable<SeznamRow>
        {
            public SeznamDataTable()
                : base("Seznam")
            {
                AddColumns(
                    ("typ_zav", I16), ("typ_zav_txt", S), ("k_v", I16), ("k_s", I16), ("k_xml", S));
            }

            protected override DataTable CreateInstance() => new SeznamDataTable();
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new SeznamRow(builder);
        }

        public class SeznamRow : GIsepTypedRow
        {
            internal SeznamRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            /// <summary>
            /// This is the only code list whose row exposes its key and text as typed properties;
            /// typ_zav matches the typ_zav columns of Ispspar and Ispsopi.
            /// </summary>
            public GInt16 typ_zav { get => Get<GInt16>(); set => Set(value); }
            public GString typ_zav_txt { get => Get<GString>(); set => Set(value); }
        }
    }

    public enum FilterIspczav
    {
        /// <summary>
        /// Names and order match the GIspczav Seznam columns.
        /// </summary>
        typ_zav, typ_zav_txt, k_v, k_s, k_xml
    }
}
