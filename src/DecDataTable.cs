/*
 * Builds empty ADO.NET DataTable objects, each with a fixed table name, named and typed columns,
 * and usually a primary key, for DEC_, TRN_ and *_REF_CUSTOMS record layouts. Every public member
 * is a static factory that creates a new table on each call, adds columns in a fixed order and
 * returns it; nothing is cached or shared, so callers can fill and change each table
 * independently. The order of the Columns.Add calls fixes each column's ordinal. The PrimaryKey
 * assignment, set after the columns exist, decides which rows can coexist and which values
 * Rows.Find expects. All but two factories set a key, and some factories return tables with the
 * same TableName, which matters when tables are combined in one DataSet.
 */
using System;
using System.Data;

namespace Renlera.DEC.UI
{
	/// <summary>
	/// Holds only static schema factories and has no fields. Because each method builds its own
	/// DataTable from scratch, a column added to one layout does not appear in a similar layout.
	/// Several head, list, status and sign variants repeat most of the same columns, so a shared
	/// column has to be changed in every factory that declares it.
	/// </summary>
	public class DecDataTable
	{
		#region Construction
		/// <summary>
		/// The private constructor means the class cannot be instantiated from outside, so callers
		/// reach the factories only through the type name. DecDataTable.GetDecHeadSchema() works,
		/// but new DecDataTable() does not compile outside the class.
		/// </summary>
		private DecDataTable()
		{
		}
		#endregion

		#region GetDecHeadSchema
		/// <summary>
		/// Returns a 71-column DEC_HEAD table keyed on SEQ_NO. Most columns are strings. The date
		/// columns D_DATE, I_E_DATE and P_DATE are DateTime, and the rates, weights and counts are
		/// decimal. Values stored in a typed column must be convertible to that column's type, or
		/// the assignment throws.
		/// </summary>
		public static DataTable GetDecHeadSchema()
		{
			// The string passed here becomes TableName. When the table is added to a DataSet, that
			// name is how it is found, and a second table with the same name in the same DataSet
			// causes a DuplicateNameException.
			DataTable dt = new DataTable("DEC_HEAD");
			dt.Columns.Add("AGENT_CODE",  typeof(string));
			dt.Columns.Add("AGENT_NAME",  typeof(string));
			dt.Columns.Add("APPR_NO",  typeof(string));
			dt.Columns.Add("BILL_NO",  typeof(string));
			dt.Columns.Add("CERT_MARK",  typeof(string));
			dt.Columns.Add("CO_OWNER",  typeof(string));
			dt.Columns.Add("CONTR_NO",  typeof(string));
			dt.Columns.Add("CUSTOM_MASTER",  typeof(string));
			dt.Columns.Add("CUT_MODE",  typeof(string));
			// Unset DateTime cells hold DBNull.Value rather than a default date. Code that reads
			// D_DATE has to test for DBNull before casting, or the cast throws
			// InvalidCastException.
			dt.Columns.Add("D_DATE",  typeof(DateTime));
			dt.Columns.Add("DEC_PORT",  typeof(string));
			dt.Columns.Add("DISTINATE_PORT",  typeof(string));
			dt.Columns.Add("DISTRICT_CODE",  typeof(string));
			dt.Columns.Add("EX_SOURCE",  typeof(string));
			dt.Columns.Add("FEE_CURR",  typeof(string));
			dt.Columns.Add("FEE_MARK",  typeof(string));
			dt.Columns.Add("FEE_RATE",  typeof(decimal));
			dt.Columns.Add("GROSS_WT",  typeof(decimal));
			dt.Columns.Add("I_E_DATE",  typeof(DateTime));
			dt.Columns.Add("I_E_PORT",  typeof(string));
			dt.Columns.Add("IN_RATIO",  typeof(decimal));
			dt.Columns.Add("INSUR_CURR",  typeof(string));
			dt.Columns.Add("INSUR_MARK",  typeof(string));
			dt.Columns.Add("INSUR_RATE",  typeof(decimal));
			dt.Columns.Add("ITEMS_NO",  typeof(decimal));
			dt.Columns.Add("LICENSE_NO",  typeof(string));
			dt.Columns.Add("MANUAL_NO",  typeof(string));
			dt.Columns.Add("MOD_NUM",  typeof(decimal));
			dt.Columns.Add("NET_WT",  typeof(decimal));
			dt.Columns.Add("NOTE_S",  typeof(string));
			dt.Columns.Add("OTHER_CURR",  typeof(string));
			dt.Columns.Add("OTHER_MARK",  typeof(string));
			dt.Columns.Add("OTHER_RATE",  typeof(decimal));
			dt.Columns.Add("OWNER_CODE",  typeof(string));
			dt.Columns.Add("OWNER_NAME",  typeof(string));
			dt.Columns.Add("P_DATE",  typeof(DateTime));
			dt.Columns.Add("PACK_NO",  typeof(decimal));
			dt.Columns.Add("PAY_MODE",  typeof(string));
			dt.Columns.Add("PAY_WAY",  typeof(string));
			dt.Columns.Add("PAYMENT_MARK",  typeof(string));
			// SEQ_NO is added at ordinal 40. It must already be in Columns before the PrimaryKey
			// line, because the indexer there looks the column up by name and finds only columns
			// that have already been added.
			dt.Columns.Add("SEQ_NO",  typeof(string));
			dt.Columns.Add("SERVICE_FEE",  typeof(decimal));
			dt.Columns.Add("TRADE_CO",  typeof(string));
			dt.Columns.Add("TRADE_COUNTRY",  typeof(string));
			dt.Columns.Add("TRADE_MODE",  typeof(string));
			dt.Columns.Add("TRADE_NAME",  typeof(string));
			dt.Columns.Add("TRAF_MODE",  typeof(string));
			dt.Columns.Add("TRAF_NAME",  typeof(string));
			dt.Columns.Add("TRANS_MODE",  typeof(string));
			dt.Columns.Add("TYPIST_NO",  typeof(string));
			dt.Columns.Add("TYPE_ID",  typeof(string));
			dt.Columns.Add("WRAP_TYPE",  typeof(string));
			dt.Columns.Add("ENTRY_ID",  typeof(string));
			dt.Columns.Add("PRE_ENTRY_ID",  typeof(string));
			// typeof(Decimal) and typeof(decimal) name the same System.Decimal type, so this
			// column behaves like the other decimal columns.
			dt.Columns.Add("JZXSL",  typeof(Decimal));
			dt.Columns.Add("BONDED_NO", typeof(string));
			dt.Columns.Add("BP_NO", typeof(string));
			dt.Columns.Add("DECL_PORT", typeof(string));
			dt.Columns.Add("EDI_ID", typeof(string));
			dt.Columns.Add("EDI_REMARK", typeof(string));
			dt.Columns.Add("I_E_FLAG", typeof(string));
			dt.Columns.Add("ID_CHK", typeof(string));
			dt.Columns.Add("PARTNER_ID", typeof(string));
			dt.Columns.Add("RELATIVE_ID", typeof(string));
			dt.Columns.Add("VOYAGE_NO", typeof(string));
			dt.Columns.Add("BOSS_ID", typeof(string));
			dt.Columns.Add("COP_NAME", typeof(string));
			dt.Columns.Add("COP_CODE", typeof(string));
			dt.Columns.Add("INPUTER_NAME", typeof(string));
			dt.Columns.Add("ENTRY_TYPE", typeof(string));
            dt.Columns.Add("EXTEND_FIELD", typeof(string));
			// Setting a one-column key makes SEQ_NO unique and non-null. Adding a row with an
			// empty key cell throws NoNullAllowedException, and adding a second row with the same
			// SEQ_NO throws ConstraintException. CaseSensitive defaults to false, so "a1" and "A1"
			// count as the same key. Rows.Find("A1") returns the row or null.
			dt.PrimaryKey=new DataColumn[]{dt.Columns["SEQ_NO"]};

		    return dt;
		}
		#endregion

		#region GetDecListSchema
		/// <summary>
		/// Returns a 26-column DEC_LIST table whose rows are identified by the pair of G_NO and
		/// SEQ_NO together. Neither value has to be unique on its own, so many rows can share one
		/// SEQ_NO as long as their G_NO values differ.
		/// </summary>
		public static DataTable GetDecListSchema()
		{
			DataTable dt = new DataTable("DEC_LIST");
			dt.Columns.Add("CLASS_MARK",  typeof(string));
			dt.Columns.Add("CODE_S",  typeof(string));
			dt.Columns.Add("CODE_T",  typeof(string));
			dt.Columns.Add("CONTR_ITEM",  typeof(decimal));
			dt.Columns.Add("DECL_PRICE",  typeof(decimal));
			dt.Columns.Add("DUTY_MODE",  typeof(string));
			dt.Columns.Add("FACTOR",  typeof(decimal));
			dt.Columns.Add("G_MODEL",  typeof(string));
			dt.Columns.Add("G_NAME",  typeof(string));
			// G_NO is decimal here and in DEC_TRN_CONTA_GOODS, but string in DEC_TRN_GOODS. Values
			// copied between those tables need converting, and a DataRelation between them fails
			// because it requires matching column types.
			dt.Columns.Add("G_NO",  typeof(decimal));
			dt.Columns.Add("G_UNIT",  typeof(string));
			dt.Columns.Add("MOD_NUM",  typeof(decimal));
			dt.Columns.Add("ORIGIN_COUNTRY",  typeof(string));
			dt.Columns.Add("G_QTY",  typeof(decimal));
			dt.Columns.Add("QTY_2",  typeof(decimal));
			dt.Columns.Add("QTY_1",  typeof(decimal));
			dt.Columns.Add("SEQ_NO",  typeof(string));
			dt.Columns.Add("TRADE_CURR",  typeof(string));
			dt.Columns.Add("DECL_TOTAL",  typeof(decimal));
			dt.Columns.Add("UNIT_1",  typeof(string));
			dt.Columns.Add("UNIT_2",  typeof(string));
			dt.Columns.Add("USE_TO",  typeof(string));
			dt.Columns.Add("WORK_USD",  typeof(decimal));
			dt.Columns.Add("EXG_NO",  typeof(string));
			dt.Columns.Add("EXG_VERSION",  typeof(decimal));
			dt.Columns.Add("EXTEND_FIELD",  typeof(string));
			// Key order is G_NO first, then SEQ_NO, so Rows.Find takes the values in that order.
			// Rows.Find(new object[]{ 1m, "S1" }) finds a row, but swapping the two values makes
			// Find try to convert "S1" to decimal and fail. Both key columns become non-null.
			dt.PrimaryKey=new DataColumn[]{dt.Columns["G_NO"],dt.Columns["SEQ_NO"]};

			return dt;
		}
		#endregion

		#region GetDecContainerSchema
		/// <summary>
		/// Returns a DEC_CONTAINER table with six columns. Rows can share a SEQ_NO as long as their
		/// CONTAINER_ID values differ.
		/// </summary>
		public static DataTable GetDecContainerSchema()
		{
			DataTable dt = new DataTable("DEC_CONTAINER");
			dt.Columns.Add("SEQ_NO",  typeof(string));
			dt.Columns.Add("CONTAINER_NO",  typeof(string));
			dt.Columns.Add("CONTAINER_ID",  typeof(string));
			dt.Columns.Add("CONTAINER_MD",  typeof(string));
			dt.Columns.Add("CONTAINER_WT",  typeof(decimal));
			dt.Columns.Add("NOTE_S",  typeof(string));
			// Each (SEQ_NO, CONTAINER_ID) pair may occur once. The rows ("S1","C1") and
			// ("S1","C2") can coexist, but a second ("S1","C1") throws ConstraintException on
			// Rows.Add. CONTAINER_NO is not part of the key, so repeated container numbers are
			// accepted.
			dt.PrimaryKey=new DataColumn[]{dt.Columns["SEQ_NO"],dt.Columns["CONTAINER_ID"]};

			return dt;

		}
		#endregion
		
		#region GetDecLicenseDocuSchema
		/// <summary>
		/// Returns a three-column DEC_LICENSEDOCU table whose key is SEQ_NO plus DOCU_CODE, so each
		/// DOCU_CODE can appear once per SEQ_NO. CERT_CODE is free to repeat.
		/// </summary>
		public static DataTable GetDecLicenseDocuSchema()
		{
			DataTable dt = new DataTable("DEC_LICENSEDOCU");
			dt.Columns.Add("SEQ_NO",  typeof(string));
			dt.Columns.Add("DOCU_CODE",  typeof(string));
			dt.Columns.Add("CERT_CODE",  typeof(string));
			// Both SEQ_NO and DOCU_CODE become non-null. A row with DOCU_CODE left unset is
			// rejected when it is added to the table, not when it is created with NewRow.
			dt.PrimaryKey=new DataColumn[]{dt.Columns["SEQ_NO"],dt.Columns["DOCU_CODE"]};

			return dt;
		}
		#endregion

		#region GetDecFreeTxtSchema
		/// <summary>
		/// Returns a two-column DEC_FREETXT table keyed on SEQ_NO alone, so the table holds at most
		/// one FREE_TEXTS string per SEQ_NO.
		/// </summary>
		public static DataTable GetDecFreeTxtSchema()
		{
			DataTable dt = new DataTable("DEC_FREETXT");
			dt.Columns.Add("SEQ_NO",  typeof(string));
			dt.Columns.Add("FREE_TEXTS",  typeof(string));
			// Because the key is only SEQ_NO, a second text for the same SEQ_NO cannot be added as
			// a new row. It has to replace the existing row's FREE_TEXTS value, for example
			// through Rows.Find(seqNo).
			dt.PrimaryKey=new DataColumn[]{dt.Columns["SEQ_NO"]};

			return dt;
		}
		#endregion

		#region GetFreeTableMemSchema
		/// <summary>
		/// Returns a FREE_TEXTS table built from a name array instead of separate Add calls. It is
		/// one of the two factories that set no primary key, so duplicate and all-null rows are
		/// accepted and Rows.Find throws MissingPrimaryKeyException.
		/// </summary>
		public static DataTable GetFreeTableMemSchema()
		{
			// The array order becomes the column order. RELID gets ordinal 0 and DECNO gets
			// ordinal 6. Inserting a name in the middle shifts the ordinals of every later column,
			// which matters to code that reads these cells by index.
			string[] ColumnNames=new string[]{"RELID","RELMANNO","BONNO","VOYNO","DECBPNO","CUSFIE","DECNO"};
			DataTable dt = new DataTable("FREE_TEXTS");
			// The loop runs i = 0 through ColumnNames.Length - 1, seven passes for the seven
			// names, and adds each one as a string column. A repeated name in the array would make
			// Columns.Add throw DuplicateNameException.
			for(int i=0;i<ColumnNames.Length;i++)
				dt.Columns.Add(ColumnNames[i], typeof(string));

			// With no key set, DataTable.Merge appends incoming rows from another FREE_TEXTS table
			// instead of matching and updating existing ones.
			return dt;
		}
		#endregion

		#region GetDecMessStatusSchema
		/// <summary>
		/// Returns a 25-column DEC_MESS_STATUS table keyed on SEQ_NO. The same table name, columns,
		/// order and key are produced again by GetDEC_MESS_STATUSSchema, so the two results cannot
		/// both be added to one DataSet, and a change to one factory is not picked up by the other.
		/// </summary>
		public static DataTable GetDecMessStatusSchema()
		{
			DataTable dt = new DataTable("DEC_MESS_STATUS");
			dt.Columns.Add("SEQ_NO",  typeof(string));
			dt.Columns.Add("ENTRY_ID",  typeof(string));
			dt.Columns.Add("STATUS",  typeof(string));
			dt.Columns.Add("MOD_NUM",  typeof(decimal));
			dt.Columns.Add("CUSTOMS_CODE",  typeof(string));
			// SEND_FLAG is decimal here. In DEC_BILL_HEAD and DEC_BJBILL_HEAD the same column name
			// is a string, so values moved between head and status tables need converting.
			dt.Columns.Add("SEND_FLAG",  typeof(decimal));
			dt.Columns.Add("I_E_FLAG",  typeof(string));
			dt.Columns.Add("DECL_TRN_REL",  typeof(string));
			dt.Columns.Add("TRN_PRE_ID",  typeof(string));
			dt.Columns.Add("NOTICE_DATE",  typeof(DateTime));
			dt.Columns.Add("RET_EXPLAIN",  typeof(string));
			dt.Columns.Add("AGENT_CODE",  typeof(string));
			dt.Columns.Add("AGENT_NAME",  typeof(string));
			dt.Columns.Add("COP_CODE",  typeof(string));
			dt.Columns.Add("TYPIST_NO",  typeof(string));
			dt.Columns.Add("I_E_DATE",  typeof(DateTime));
			dt.Columns.Add("TRADE_MODE",  typeof(string));
			dt.Columns.Add("ITEMS_NUM", typeof(decimal));
			dt.Columns.Add("TRAF_NAME",  typeof(string));
			dt.Columns.Add("BILL_NO",  typeof(string));
			dt.Columns.Add("UP_DATE",  typeof(DateTime));
			dt.Columns.Add("TRADE_CODE",  typeof(string));
			dt.Columns.Add("TRADE_NAME",  typeof(string));
			dt.Columns.Add("TEMP_SEQ_NO",  typeof(string));
			dt.Columns.Add("EXTEND_FIELD",  typeof(string));
			// The single-column key allows one status row per SEQ_NO. Writing a newer status for
			// an existing SEQ_NO means updating that row, because adding another row with the same
			// SEQ_NO throws ConstraintException.
			dt.PrimaryKey=new DataColumn[]{dt.Columns["SEQ_NO"]};

			return dt;
		}
		#endregion

		#region GetDecSignSchema
		/// <summary>
		/// Returns an 11-column DEC_SIGN table keyed on SEQ_NO, so each SEQ_NO can hold one
		/// signature row. SIGN_DATE is DateTime and MOD_NUM is decimal; the rest are strings.
		/// </summary>
		public static DataTable GetDecSignSchema()
		{
			DataTable dt = new DataTable("DEC_SIGN");
			dt.Columns.Add("SEQ_NO",  typeof(string));
			dt.Columns.Add("DOMAIN_ID",  typeof(string));
			dt.Columns.Add("ICCARD_ID",  typeof(string));
			dt.Columns.Add("MESS_ID",  typeof(string));
			dt.Columns.Add("MOD_NUM",  typeof(decimal));
			dt.Columns.Add("NOTE",  typeof(string));
			dt.Columns.Add("OPER_TYPE",  typeof(string));
			dt.Columns.Add("IC_OWNER_CODE",  typeof(string));
			dt.Columns.Add("SIGN",  typeof(string));
			dt.Columns.Add("SIGN_DATE",  typeof(DateTime));
			dt.Columns.Add("EXTEND_FIELD",  typeof(string));
			// Because the key is SEQ_NO alone, rows that differ only in OPER_TYPE or MOD_NUM for
			// the same SEQ_NO cannot coexist, and the second Rows.Add throws ConstraintException.
			dt.PrimaryKey=new DataColumn[]{dt.Columns["SEQ_NO"]};

			return dt;
		}
		#endregion

		#region GetDecTrnHeadSchema
		/// <summary>
		/// Returns a 17-column DEC_TRN_HEAD table keyed on TRANS_PRE_ID. The three CONTA_*_COUNT
		/// columns are decimal and VALID_TIME is DateTime.
		/// </summary>
		public static DataTable GetDecTrnHeadSchema()
		{
			DataTable dt = new DataTable("DEC_TRN_HEAD");
			dt.Columns.Add("TRANS_PRE_ID",  typeof(string));
			dt.Columns.Add("TRANS_NO",  typeof(string));
			dt.Columns.Add("TURN_NO",  typeof(string));
			dt.Columns.Add("NATIVE_TRAF_MODE",  typeof(string));
			dt.Columns.Add("TRAF_CUSTOMS_NO",  typeof(string));
			dt.Columns.Add("NATIVE_SHIP_NAME",  typeof(string));
			dt.Columns.Add("NATIVE_VOYAGE_NO",  typeof(string));
			dt.Columns.Add("CONTRACTOR_NAME",  typeof(string));
			dt.Columns.Add("CONTRACTOR_CODE",  typeof(string));
			dt.Columns.Add("APPL_NAME",  typeof(string));
			dt.Columns.Add("APPL_CODE",  typeof(string));
			dt.Columns.Add("TRANS_FLAG",  typeof(string));
			dt.Columns.Add("CONTA_COUNT",  typeof(decimal));
			dt.Columns.Add("CONTA_INI_COUNT",  typeof(decimal));
			dt.Columns.Add("CONTA_EMPTY_COUNT",  typeof(decimal));
			dt.Columns.Add("VALID_TIME",  typeof(DateTime));
			dt.Columns.Add("EXTEND_FIELD",  typeof(string));
			// TRANS_PRE_ID is the key here. TRN_MESS_STATUS uses a column named TRN_PRE_ID
			// instead, so copying rows between the two tables by column name does not carry this
			// value across.
			dt.PrimaryKey=new DataColumn[]{dt.Columns["TRANS_PRE_ID"]};

			return dt;

		}
		#endregion

		#region GetDecTrnListSchema
		/// <summary>
		/// Returns a ten-column DEC_TRN_LIST table where each TRANS_PRE_ID can have several rows
		/// told apart by RECORD_NUMBER.
		/// </summary>
		public static DataTable GetDecTrnListSchema()
		{
			DataTable dt = new DataTable("DEC_TRN_LIST");
			dt.Columns.Add("TRANS_PRE_ID",  typeof(string));
			// RECORD_NUMBER is a string here and in DEC_TRN_GOODS, but decimal in
			// DEC_TRN_CONTAINER and DEC_TRN_CONTA_GOODS. A value such as "1" has to be converted
			// to 1m before it can be used in a Find on those tables.
			dt.Columns.Add("RECORD_NUMBER",  typeof(string));
			dt.Columns.Add("TRAF_MODE",  typeof(string));
			dt.Columns.Add("SHIP_ID",  typeof(string));
			dt.Columns.Add("SHIP_NAME_EN",  typeof(string));
			dt.Columns.Add("VOYAGE_NO",  typeof(string));
			dt.Columns.Add("BILL_NO",  typeof(string));
			dt.Columns.Add("CONTA_C",  typeof(decimal));
			dt.Columns.Add("IE_DATE",  typeof(DateTime));
			dt.Columns.Add("EXTEND_FIELD",  typeof(string));
			// Rows.Find needs two values in the order TRANS_PRE_ID, RECORD_NUMBER, such as
			// Rows.Find(new object[]{ "T1", "1" }). Both columns become non-null.
			dt.PrimaryKey=new DataColumn[]{dt.Columns["TRANS_PRE_ID"],dt.Columns["RECORD_NUMBER"]};

			return dt;
	
		}
		#endregion

		#region GetDecTrnContainerSchema
		/// <summary>
		/// Returns a ten-column DEC_TRN_CONTAINER table whose three-part key lets one TRANS_PRE_ID
		/// and RECORD_NUMBER pair hold many containers, each with a different CONTA_NO.
		/// </summary>
		public static DataTable GetDecTrnContainerSchema()
		{
			DataTable dt = new DataTable("DEC_TRN_CONTAINER");
			dt.Columns.Add("TRANS_PRE_ID",  typeof(string));
			// RECORD_NUMBER is decimal here, so "1" and "01" from the string-typed tables both
			// become 1m. Two source rows that differ only in that way would collide in this key.
			dt.Columns.Add("RECORD_NUMBER",  typeof(decimal));
			dt.Columns.Add("CONTA_NO",  typeof(string));
			dt.Columns.Add("CONTA_SN",  typeof(decimal));
			dt.Columns.Add("CONTA_MODEL",  typeof(string));
			dt.Columns.Add("SEAL_NO",  typeof(string));
			dt.Columns.Add("SEAL_NUM",  typeof(decimal));
			dt.Columns.Add("TRANS_NAME",  typeof(string));
			dt.Columns.Add("TRANS_WEIGHT",  typeof(decimal));
			dt.Columns.Add("EXTEND_FIELD",  typeof(string));
			// Each (TRANS_PRE_ID, RECORD_NUMBER, CONTA_NO) triple may appear once. CONTA_SN and
			// SEAL_NO are outside the key and can repeat. Find takes three values in this order.
			dt.PrimaryKey=new DataColumn[]{dt.Columns["TRANS_PRE_ID"],dt.Columns["RECORD_NUMBER"],dt.Columns["CONTA_NO"]};

			return dt;

		}
		#endregion

		#region GetDecTrnGoodsSchema
		/// <summary>
		/// Returns a 14-column DEC_TRN_GOODS table in which G_NO and RECORD_NUMBER are strings.
		/// Only the quantity, weight and price columns are decimal.
		/// </summary>
		public static DataTable GetDecTrnGoodsSchema()
		{
			DataTable dt = new DataTable("DEC_TRN_GOODS");
			dt.Columns.Add("TRANS_PRE_ID",  typeof(string));
			dt.Columns.Add("TRANS_NO",  typeof(string));
			dt.Columns.Add("RECORD_NUMBER",  typeof(string));
			// G_NO is a string here, so keys "1" and "1.0" are different rows. In the
			// decimal-typed G_NO of DEC_TRN_CONTA_GOODS, 1m and 1.0m compare equal and count as
			// the same key.
			dt.Columns.Add("G_NO",  typeof(string));
			dt.Columns.Add("CODE_T",  typeof(string));
			dt.Columns.Add("CODE_S",  typeof(string));
			dt.Columns.Add("G_NAME",  typeof(string));
			dt.Columns.Add("PACK_TYPE",  typeof(string));
			dt.Columns.Add("GOODS_PIECE",  typeof(decimal));
			dt.Columns.Add("GOODS_AMOUNT",  typeof(decimal));
			dt.Columns.Add("GOODS_UNIT",  typeof(string));
			dt.Columns.Add("GOODS_WEIGHT",  typeof(decimal));
			dt.Columns.Add("GOODS_PRICE",  typeof(decimal));
			dt.Columns.Add("GOODS_CURR",  typeof(string));
			// The key is TRANS_PRE_ID, RECORD_NUMBER and G_NO. TRANS_NO is outside it, so two
			// goods rows may share a TRANS_NO as long as one of the key parts differs.
			dt.PrimaryKey=new DataColumn[]{dt.Columns["TRANS_PRE_ID"],dt.Columns["RECORD_NUMBER"],dt.Columns["G_NO"]};

			return dt;

		}
		#endregion

		#region GetDecTrnContaGoodsSchema
		/// <summary>
		/// Returns an eight-column DEC_TRN_CONTA_GOODS table. It is the only table here with a
		/// four-part key, so one goods number can appear once in each container of a record.
		/// </summary>
		public static DataTable GetDecTrnContaGoodsSchema()
		{
			DataTable dt = new DataTable("DEC_TRN_CONTA_GOODS");
			dt.Columns.Add("TRANS_PRE_ID",  typeof(string));
			dt.Columns.Add("RECORD_NUMBER",  typeof(decimal));
			dt.Columns.Add("CONTA_SN",  typeof(decimal));
			dt.Columns.Add("G_NO",  typeof(decimal));
			dt.Columns.Add("CONTA_NO",  typeof(string));
			dt.Columns.Add("CONTA_GOODS_COUNT",  typeof(decimal));
			dt.Columns.Add("CONTA_GOODS_WEIGHT",  typeof(decimal));
			dt.Columns.Add("EXTEND_FIELD",  typeof(string));
			// The key order for Find is TRANS_PRE_ID, RECORD_NUMBER (decimal), G_NO (decimal),
			// CONTA_NO, for example new object[]{ "T1", 1m, 2m, "C1" }. CONTA_SN is not part of
			// the key.
			dt.PrimaryKey=new DataColumn[]{dt.Columns["TRANS_PRE_ID"],dt.Columns["RECORD_NUMBER"],dt.Columns["G_NO"],dt.Columns["CONTA_NO"]};

			return dt;
		}
		#endregion

		#region GetTrnMessStatusSchema

		/// <summary>
		/// Returns a 12-column TRN_MESS_STATUS table that holds one status row per TRN_PRE_ID.
		/// SEND_FLAG and MOD_NUM are decimal, and NOTICE_DATE is DateTime.
		/// </summary>
		public static DataTable GetTrnMessStatusSchema()
		{
			DataTable dt = new DataTable("TRN_MESS_STATUS");
			dt.Columns.Add("TRN_PRE_ID",  typeof(string));
			dt.Columns.Add("TRANS_NO",  typeof(string));
			dt.Columns.Add("TRN_STATUS",  typeof(string));
			dt.Columns.Add("MOD_NUM",  typeof(decimal));
			dt.Columns.Add("SEND_FLAG",  typeof(decimal));
			dt.Columns.Add("I_E_FLAG",  typeof(string));
			dt.Columns.Add("CUSTOMS_CODE",  typeof(string));
			dt.Columns.Add("NOTICE_DATE",  typeof(DateTime));
			dt.Columns.Add("RET_EXPLAIN",  typeof(string));
			dt.Columns.Add("AGENT_CODE",  typeof(string));
			dt.Columns.Add("AGENT_NAME",  typeof(string));
			dt.Columns.Add("EXTEND_FIELD",  typeof(string));
			// Because TRN_PRE_ID is the only key column, TRANS_NO values may repeat across rows,
			// while a second row for the same TRN_PRE_ID is rejected when it is added.
			dt.PrimaryKey=new DataColumn[]{dt.Columns["TRN_PRE_ID"]};

			return dt;
		}

		#endregion

		#region 成品结转数据模型

		#region GetDecBillHeadSchema
		/// <summary>
		/// Returns a 39-column DEC_BILL_HEAD table keyed on LIST_NO. Five columns are DateTime;
		/// ITEMS_NO, NOTE_AMOUNT and NOTE_QTY are decimal; everything else, including SEND_FLAG, is
		/// a string.
		/// </summary>
		public static DataTable GetDecBillHeadSchema()
		{
			DataTable dt = new DataTable("DEC_BILL_HEAD");
			dt.Columns.Add("EMS_NO", typeof(string));
			dt.Columns.Add("LIST_NO", typeof(string));
			dt.Columns.Add("LIST_TYPE", typeof(string));
			dt.Columns.Add("TRADE_CO", typeof(string));
			dt.Columns.Add("TRADE_NAME", typeof(string));
			dt.Columns.Add("AGENT_CODE", typeof(string));
			dt.Columns.Add("AGENT_NAME", typeof(string));
			dt.Columns.Add("ITEMS_NO", typeof(decimal));
			dt.Columns.Add("LIST_DECLARE_DATE", typeof(DateTime));
			dt.Columns.Add("ENT_DECLARE_DATE", typeof(DateTime));
			dt.Columns.Add("ENT_NO", typeof(string));
			dt.Columns.Add("DEJOU_DATE", typeof(DateTime));
			dt.Columns.Add("DEDUC_DATE", typeof(DateTime));
			dt.Columns.Add("ID_CARD", typeof(string));
			dt.Columns.Add("ID_CARD_PWD", typeof(string));
			dt.Columns.Add("INPUT_DATE", typeof(DateTime));
			dt.Columns.Add("INPUT_ER", typeof(string));
			dt.Columns.Add("I_E_PORT", typeof(string));
			dt.Columns.Add("MASTER_CUSTOMS", typeof(string));
			dt.Columns.Add("DECLARE_MARK", typeof(string));
			dt.Columns.Add("EXE_MARK", typeof(string));
			dt.Columns.Add("I_E_MARK", typeof(string));
			dt.Columns.Add("G_MARK", typeof(string));
			dt.Columns.Add("TRANS_MODE", typeof(string));
			dt.Columns.Add("TRADE_MODE", typeof(string));
			dt.Columns.Add("DEJOU_MARK", typeof(string));
			dt.Columns.Add("PROCESS_MARK", typeof(string));
			dt.Columns.Add("NOTE_AMOUNT", typeof(decimal));
			dt.Columns.Add("NOTE_QTY", typeof(decimal));
			dt.Columns.Add("NOTE_MARK", typeof(string));
			dt.Columns.Add("MODIFY_MARK", typeof(string));
			dt.Columns.Add("NOTE", typeof(string));
			dt.Columns.Add("STATE", typeof(string));
			// SEND_FLAG is a string here but decimal in DEC_BILL_STATUS, so a value copied between
			// the two has to be a numeric text such as "1", or the decimal column rejects it.
			dt.Columns.Add("SEND_FLAG", typeof(string));
			dt.Columns.Add("INPUTE_CODE", typeof(string));
			dt.Columns.Add("EXTEND_FIELD1", typeof(string));
			dt.Columns.Add("EXTEND_FIELD2", typeof(string));
			dt.Columns.Add("EMS_LIST_NO", typeof(string));
			dt.Columns.Add("INPUT_NAME", typeof(string));
			// One head row per LIST_NO. EMS_NO and EMS_LIST_NO are plain columns, so different
			// EMS_NO values cannot reuse a LIST_NO within one table.
			dt.PrimaryKey=new DataColumn[]{dt.Columns["LIST_NO"]};

			return dt;
		}
		#endregion

		#region GetDecBillListSchema
		/// <summary>
		/// Returns a 36-column DEC_BILL_LIST table whose rows are identified by LIST_NO and
		/// LIST_G_NO together. That allows several item rows under one bill head, each with a
		/// different LIST_G_NO.
		/// </summary>
		public static DataTable GetDecBillListSchema()
		{
			DataTable dt = new DataTable("DEC_BILL_LIST");
			dt.Columns.Add("EMS_NO", typeof(string));
			dt.Columns.Add("LIST_NO", typeof(string));
			dt.Columns.Add("LIST_G_NO", typeof(decimal));
			dt.Columns.Add("EM_G_NO", typeof(decimal));
			dt.Columns.Add("EXG_VERSION", typeof(decimal));
			dt.Columns.Add("COP_G_NO", typeof(string));
			dt.Columns.Add("ENT_G_NO", typeof(decimal));
			dt.Columns.Add("CODE_T", typeof(string));
			dt.Columns.Add("CODE_S", typeof(string));
			dt.Columns.Add("CLASS_MARK", typeof(string));
			dt.Columns.Add("G_NAME", typeof(string));
			dt.Columns.Add("G_MODEL", typeof(string));
			dt.Columns.Add("UNIT", typeof(string));
			dt.Columns.Add("UNIT_1", typeof(string));
			dt.Columns.Add("UNIT_2", typeof(string));
			dt.Columns.Add("COUNTRY_CODE", typeof(string));
			dt.Columns.Add("DEC_PRICE", typeof(decimal));
			dt.Columns.Add("USD_PRICE", typeof(decimal));
			dt.Columns.Add("EXCHANGE_RATE", typeof(decimal));
			dt.Columns.Add("DEC_TOTAL", typeof(decimal));
			dt.Columns.Add("CURR", typeof(string));
			dt.Columns.Add("FACTOR_1", typeof(decimal));
			dt.Columns.Add("FACTOR_2", typeof(decimal));
			dt.Columns.Add("FACTOR_WT", typeof(decimal));
			dt.Columns.Add("FACTOR_RATE", typeof(decimal));
			dt.Columns.Add("QTY", typeof(decimal));
			dt.Columns.Add("GROSS_WT", typeof(decimal));
			dt.Columns.Add("WET_WT", typeof(decimal));
			dt.Columns.Add("USE_TYPE", typeof(string));
			dt.Columns.Add("DUTY_MODE", typeof(string));
			dt.Columns.Add("NOTE_1", typeof(string));
			dt.Columns.Add("NOTE_2", typeof(string));
			dt.Columns.Add("NOTE", typeof(string));
			dt.Columns.Add("MODIFY_MARK", typeof(string));
			dt.Columns.Add("EXTEND_FIELD1", typeof(string));
			dt.Columns.Add("EXTEND_FIELD2", typeof(string));
			// LIST_G_NO is decimal, so 3m and 3.00m are the same key value. Find takes new
			// object[]{ "L1", 3m } in the order LIST_NO, LIST_G_NO.
			dt.PrimaryKey=new DataColumn[]{dt.Columns["LIST_NO"], dt.Columns["LIST_G_NO"]};
			return dt;
		}

		/// <summary>
		/// Returns the same DEC_BILL_LIST name and the same 36 columns in the same order as
		/// GetDecBillListSchema, but sets no primary key. Duplicate or null LIST_NO and LIST_G_NO
		/// pairs are accepted, Rows.Find throws MissingPrimaryKeyException, and Merge appends rows
		/// instead of matching them.
		/// </summary>
		public static DataTable GetDecBillListSchemaNoKey()
		{
			DataTable dt = new DataTable("DEC_BILL_LIST");
			dt.Columns.Add("EMS_NO", typeof(string));
			dt.Columns.Add("LIST_NO", typeof(string));
			dt.Columns.Add("LIST_G_NO", typeof(decimal));
			dt.Columns.Add("EM_G_NO", typeof(decimal));
			dt.Columns.Add("EXG_VERSION", typeof(decimal));
			dt.Columns.Add("COP_G_NO", typeof(string));
			dt.Columns.Add("ENT_G_NO", typeof(decimal));
			dt.Columns.Add("CODE_T", typeof(string));
			dt.Columns.Add("CODE_S", typeof(string));
			dt.Columns.Add("CLASS_MARK", typeof(string));
			dt.Columns.Add("G_NAME", typeof(string));
			dt.Columns.Add("G_MODEL", typeof(string));
			dt.Columns.Add("UNIT", typeof(string));
			dt.Columns.Add("UNIT_1", typeof(string));
			dt.Columns.Add("UNIT_2", typeof(string));
			dt.Columns.Add("COUNTRY_CODE", typeof(string));
			dt.Columns.Add("DEC_PRICE", typeof(decimal));
			dt.Columns.Add("USD_PRICE", typeof(decimal));
			dt.Columns.Add("EXCHANGE_RATE", typeof(decimal));
			dt.Columns.Add("DEC_TOTAL", typeof(decimal));
			dt.Columns.Add("CURR", typeof(string));
			dt.Columns.Add("FACTOR_1", typeof(decimal));
			dt.Columns.Add("FACTOR_2", typeof(decimal));
			dt.Columns.Add("FACTOR_WT", typeof(decimal));
			dt.Columns.Add("FACTOR_RATE", typeof(decimal));
			dt.Columns.Add("QTY", typeof(decimal));
			dt.Columns.Add("GROSS_WT", typeof(decimal));
			dt.Columns.Add("WET_WT", typeof(decimal));
			dt.Columns.Add("USE_TYPE", typeof(string));
			dt.Columns.Add("DUTY_MODE", typeof(string));
			dt.Columns.Add("NOTE_1", typeof(string));
			dt.Columns.Add("NOTE_2", typeof(string));
			dt.Columns.Add("NOTE", typeof(string));
			dt.Columns.Add("MODIFY_MARK", typeof(string));
			dt.Columns.Add("EXTEND_FIELD1", typeof(string));
			dt.Columns.Add("EXTEND_FIELD2", typeof(string));
			// Nothing is marked non-null or unique here. A caller that later assigns PrimaryKey to
			// this table gets an exception if the rows already held violate that key.
			return dt;
		}

		#endregion

		#region GetDecBillStatusSchema
		/// <summary>
		/// Returns a 19-column DEC_BILL_STATUS table with one row per LIST_NO. It carries
		/// EXTEND_FIELD1 and EXTEND_FIELD2 rather than the single EXTEND_FIELD of the DEC_ status
		/// tables.
		/// </summary>
		public static DataTable GetDecBillStatusSchema()
		{
			DataTable dt = new DataTable("DEC_BILL_STATUS");
			dt.Columns.Add("EMS_NO", typeof(string));
			dt.Columns.Add("LIST_NO", typeof(string));
			dt.Columns.Add("STATUS", typeof(string));
			dt.Columns.Add("MOD_NUM", typeof(decimal));
			dt.Columns.Add("MASTER_CUSTOMS", typeof(string));
			// SEND_FLAG is decimal here while the head's SEND_FLAG is a string. Assigning a
			// non-numeric string to this column throws when the value is set.
			dt.Columns.Add("SEND_FLAG", typeof(decimal));
			dt.Columns.Add("I_E_FLAG", typeof(string));
			dt.Columns.Add("INPUT_DATE", typeof(DateTime));
			dt.Columns.Add("ITEMS_NO", typeof(decimal));
			dt.Columns.Add("TRANS_MODE", typeof(string));
			dt.Columns.Add("AGENT_CODE", typeof(string));
			dt.Columns.Add("COP_CODE", typeof(string));
			dt.Columns.Add("TYPIST_NO", typeof(string));
			dt.Columns.Add("UP_DATE", typeof(DateTime));
			dt.Columns.Add("LIST_DECLARE_DATE", typeof(DateTime));
			dt.Columns.Add("TRADE_CODE", typeof(string));
			dt.Columns.Add("TEMP_SEQ_NO", typeof(string));
			dt.Columns.Add("EXTEND_FIELD1", typeof(string));
		    dt.Columns.Add("EXTEND_FIELD2", typeof(string));
	        // Keyed on LIST_NO only, so EMS_NO is not part of uniqueness. A status for L1 under
	        // one EMS_NO blocks a second row for L1 under another.
	        dt.PrimaryKey=new DataColumn[]{dt.Columns["LIST_NO"]};
			return dt;
		}
		#endregion

		#region GetDecBillSignSchema
		/// <summary>
		/// Returns a 17-column DEC_BILL_SIGN table with one signature row per LIST_NO. It has no
		/// IC_OWNER_CODE column, unlike the DEC_BJBILL_SIGN and DEC_BJORIBILL_SIGN layouts.
		/// </summary>
		public static DataTable GetDecBillSignSchema()
		{
			DataTable dt = new DataTable("DEC_BILL_SIGN");
			dt.Columns.Add("EMS_NO", typeof(string));
			dt.Columns.Add("LIST_NO", typeof(string));
			dt.Columns.Add("OPER_TYPE", typeof(string));
			dt.Columns.Add("ICCARD_ID", typeof(string));
			dt.Columns.Add("SIGN_DATE", typeof(DateTime));
			dt.Columns.Add("SIGN", typeof(string));
			dt.Columns.Add("NOTE", typeof(string));
			dt.Columns.Add("ICCARD_NAME", typeof(string));
			dt.Columns.Add("ICCARD_UNIT_CODE", typeof(string));
			dt.Columns.Add("ICCARD_UNIT_NAME", typeof(string));
			dt.Columns.Add("MESS_ID", typeof(string));
			dt.Columns.Add("MOD_NUM", typeof(decimal));
			dt.Columns.Add("DOMAIN_ID", typeof(string));
			dt.Columns.Add("CERT_SEQ_NO", typeof(string));
			dt.Columns.Add("C_SIGN", typeof(string));
			dt.Columns.Add("C_CERT_SEQ_NO", typeof(string));
			dt.Columns.Add("EXTEND_FIELD", typeof(string));
			// With only LIST_NO as the key, different OPER_TYPE or MOD_NUM values for the same
			// list cannot be stored as separate rows.
			dt.PrimaryKey=new DataColumn[]{dt.Columns["LIST_NO"]};
			return dt;
		}
		#endregion

		#region GetCURR_REF_CUSTOMSSchema
		/// <summary>
		/// Returns a three-column CURR_REF_CUSTOMS table that maps a (TRADE_CODE, ENT_CODE) pair to
		/// one CUS_CODE.
		/// </summary>
		public static DataTable GetCURR_REF_CUSTOMSSchema()
		{
			DataTable dt = new DataTable("CURR_REF_CUSTOMS");
			dt.Columns.Add("TRADE_CODE", typeof(string));
			dt.Columns.Add("ENT_CODE", typeof(string));
			dt.Columns.Add("CUS_CODE", typeof(string));
			// The composite key allows ("T1","E1") and ("T1","E2") side by side, each with its own
			// CUS_CODE, but not two rows for ("T1","E1"). Lookups call Find(new object[]{ trade,
			// ent }).
			dt.PrimaryKey=new DataColumn[]{dt.Columns["TRADE_CODE"], dt.Columns["ENT_CODE"]};
			return dt;
		}
		#endregion

		#region GetCOUNTRY_REF_CUSTOMSSchema
		/// <summary>
		/// Returns COUNTRY_REF_CUSTOMS with the same three string columns and the same (TRADE_CODE,
		/// ENT_CODE) key as the CURR_REF_CUSTOMS table; only the table name differs.
		/// </summary>
		public static DataTable GetCOUNTRY_REF_CUSTOMSSchema()
		{
			DataTable dt = new DataTable("COUNTRY_REF_CUSTOMS");
			dt.Columns.Add("TRADE_CODE", typeof(string));
			dt.Columns.Add("ENT_CODE", typeof(string));
			dt.Columns.Add("CUS_CODE", typeof(string));
			dt.PrimaryKey=new DataColumn[]{dt.Columns["TRADE_CODE"], dt.Columns["ENT_CODE"]};
			return dt;
		}
		#endregion

		#region GetUNIT_REF_CUSTOMSSchema
		/// <summary>
		/// Returns UNIT_REF_CUSTOMS, which uses the same key as the other two *_REF_CUSTOMS tables
		/// and adds two decimal columns.
		/// </summary>
		public static DataTable GetUNIT_REF_CUSTOMSSchema()
		{
			DataTable dt = new DataTable("UNIT_REF_CUSTOMS");
			dt.Columns.Add("TRADE_CODE", typeof(string));
			dt.Columns.Add("ENT_CODE", typeof(string));
			dt.Columns.Add("CUS_CODE", typeof(string));
            // RATIO and FACTOR_1 are decimal and start as DBNull in a new row. Arithmetic on them
            // has to handle the DBNull case before converting.
            dt.Columns.Add("RATIO", typeof(decimal));
			dt.Columns.Add("FACTOR_1", typeof(decimal));
			// The key covers only TRADE_CODE and ENT_CODE, so each pair carries exactly one RATIO
			// and FACTOR_1. Differing factors for one pair cannot both be stored.
			dt.PrimaryKey = new DataColumn[] { dt.Columns["TRADE_CODE"], dt.Columns["ENT_CODE"] };
			return dt;
		}
		#endregion
		#endregion

		#region 北京特色复出口核注清单数据模型

		#region GetDEC_BJBILL_HEADSchema
		/// <summary>
		/// Returns a 63-column DEC_BJBILL_HEAD table keyed on LIST_NO. Compared with DEC_BILL_HEAD
		/// it adds TRAF_MODE, warehouse, owner, bill, invoice and date-limit columns, and
		/// EXTEND_NUMBER1 plus EXTEND_FIELD1 to EXTEND_FIELD8.
		/// </summary>
		public static DataTable GetDEC_BJBILL_HEADSchema()
		{
			DataTable dt = new DataTable("DEC_BJBILL_HEAD");
			dt.Columns.Add("EMS_NO", typeof(string));
			dt.Columns.Add("EMS_LIST_NO", typeof(string));
			dt.Columns.Add("LIST_NO", typeof(string));
			dt.Columns.Add("LIST_TYPE", typeof(string));
			dt.Columns.Add("TRADE_CO", typeof(string));
			dt.Columns.Add("TRADE_NAME", typeof(string));
			dt.Columns.Add("AGENT_CODE", typeof(string));
			dt.Columns.Add("AGENT_NAME", typeof(string));
			dt.Columns.Add("ITEMS_NO", typeof(decimal));
			dt.Columns.Add("LIST_DECLARE_DATE", typeof(DateTime));
			dt.Columns.Add("ENT_DECLARE_DATE", typeof(DateTime));
			dt.Columns.Add("ENT_NO", typeof(string));
			dt.Columns.Add("DEJOU_DATE", typeof(DateTime));
			dt.Columns.Add("DEDUC_DATE", typeof(DateTime));
			dt.Columns.Add("ID_CARD", typeof(string));
			dt.Columns.Add("ID_CARD_PWD", typeof(string));
			dt.Columns.Add("INPUT_DATE", typeof(DateTime));
			dt.Columns.Add("INPUT_ER", typeof(string));
			dt.Columns.Add("I_E_PORT", typeof(string));
			dt.Columns.Add("MASTER_CUSTOMS", typeof(string));
			dt.Columns.Add("DECLARE_MARK", typeof(string));
			dt.Columns.Add("EXE_MARK", typeof(string));
			dt.Columns.Add("I_E_MARK", typeof(string));
			dt.Columns.Add("G_MARK", typeof(string));
            // TRAF_MODE and TRANS_MODE are separate string columns here, while DEC_BILL_HEAD has
            // only TRANS_MODE. Rows copied from that table by name leave TRAF_MODE as DBNull.
            dt.Columns.Add("TRAF_MODE", typeof(string));
			dt.Columns.Add("TRADE_MODE", typeof(string));
			dt.Columns.Add("DEJOU_MARK", typeof(string));
			dt.Columns.Add("PROCESS_MARK", typeof(string));
			dt.Columns.Add("NOTE_AMOUNT", typeof(decimal));
			dt.Columns.Add("NOTE_QTY", typeof(decimal));
			dt.Columns.Add("NOTE_MARK", typeof(string));
			dt.Columns.Add("MODIFY_MARK", typeof(string));
			dt.Columns.Add("NOTE", typeof(string));
			dt.Columns.Add("STATE", typeof(string));
			dt.Columns.Add("SEND_FLAG", typeof(string));
			dt.Columns.Add("INPUTE_CODE", typeof(string));
			dt.Columns.Add("INPUT_NAME", typeof(string));
			dt.Columns.Add("SUBLIST_NO", typeof(string));
            dt.Columns.Add("WAREHOUSE_INOUT_MODE", typeof(string));
            dt.Columns.Add("TRANS_MODE", typeof(string));
			dt.Columns.Add("OWNER_CODE", typeof(string));
			dt.Columns.Add("OWNER_NAME", typeof(string));
			dt.Columns.Add("BILL_NO", typeof(string));
			dt.Columns.Add("SUBBILL_NO", typeof(string));
			dt.Columns.Add("INVOICE_NO", typeof(string));
			dt.Columns.Add("INOUT_WAREHOUSE_DATETIME", typeof(DateTime));
			dt.Columns.Add("DATE_LIMIT", typeof(DateTime));
			dt.Columns.Add("USER_FIELD", typeof(string));
			dt.Columns.Add("USER_NOTE", typeof(string));
			dt.Columns.Add("GOODS_PROVIDER", typeof(string));
			dt.Columns.Add("ORDER_NO", typeof(string));
			dt.Columns.Add("IFURGENT", typeof(string));
			dt.Columns.Add("EXTEND_NUMBER1", typeof(decimal));
			dt.Columns.Add("EXTEND_FIELD1", typeof(string));
			dt.Columns.Add("EXTEND_FIELD2", typeof(string));
			dt.Columns.Add("EXTEND_FIELD3", typeof(string));
			dt.Columns.Add("EXTEND_FIELD4", typeof(string));
			dt.Columns.Add("EXTEND_FIELD5", typeof(string));
			dt.Columns.Add("EXTEND_FIELD6", typeof(string));
			dt.Columns.Add("EXTEND_FIELD7", typeof(string));
			dt.Columns.Add("EXTEND_FIELD8", typeof(string));
			// One row per LIST_NO. This table and DEC_BJORIBILL_HEAD share the same columns, order
			// and key, but their table names differ, so both can sit in one DataSet.
			dt.PrimaryKey=new DataColumn[]{dt.Columns["LIST_NO"]};

			return dt;
		}
		#endregion

		#region GetDEC_BJBILL_LISTSchema
		/// <summary>
		/// Returns a 54-column DEC_BJBILL_LIST table keyed on LIST_NO and LIST_G_NO. INVOICE_NO
		/// sits at ordinal 51, after EXTEND_FIELD8 at 50.
		/// </summary>
		public static DataTable GetDEC_BJBILL_LISTSchema()
		{
			DataTable dt = new DataTable("DEC_BJBILL_LIST");
			dt.Columns.Add("EMS_NO", typeof(string));
			dt.Columns.Add("LIST_NO", typeof(string));
			dt.Columns.Add("LIST_G_NO", typeof(decimal));
			dt.Columns.Add("EM_G_NO", typeof(decimal));
			dt.Columns.Add("EXG_VERSION", typeof(decimal));
			dt.Columns.Add("COP_G_NO", typeof(string));
			dt.Columns.Add("ENT_G_NO", typeof(decimal));
			dt.Columns.Add("CODE_T", typeof(string));
			dt.Columns.Add("CODE_S", typeof(string));
			dt.Columns.Add("CLASS_MARK", typeof(string));
			dt.Columns.Add("G_NAME", typeof(string));
			dt.Columns.Add("G_MODEL", typeof(string));
			dt.Columns.Add("UNIT", typeof(string));
			dt.Columns.Add("UNIT_1", typeof(string));
			dt.Columns.Add("UNIT_2", typeof(string));
			dt.Columns.Add("COUNTRY_CODE", typeof(string));
			dt.Columns.Add("DEC_PRICE", typeof(decimal));
			dt.Columns.Add("USD_PRICE", typeof(decimal));
			dt.Columns.Add("EXCHANGE_RATE", typeof(decimal));
			dt.Columns.Add("DEC_TOTAL", typeof(decimal));
			dt.Columns.Add("CURR", typeof(string));
			dt.Columns.Add("FACTOR_1", typeof(decimal));
			dt.Columns.Add("FACTOR_2", typeof(decimal));
			dt.Columns.Add("FACTOR_WT", typeof(decimal));
			dt.Columns.Add("FACTOR_RATE", typeof(decimal));
			dt.Columns.Add("QTY", typeof(decimal));
			dt.Columns.Add("GROSS_WT", typeof(decimal));
			dt.Columns.Add("WET_WT", typeof(decimal));
			dt.Columns.Add("USE_TYPE", typeof(string));
			dt.Columns.Add("DUTY_MODE", typeof(string));
			dt.Columns.Add("NOTE_1", typeof(string));
			dt.Columns.Add("NOTE_2", typeof(string));
			dt.Columns.Add("NOTE", typeof(string));
			dt.Columns.Add("MODIFY_MARK", typeof(string));
			dt.Columns.Add("G_ENG_NAME", typeof(string));
			dt.Columns.Add("CONTAINER_NO", typeof(string));
			dt.Columns.Add("DUE_RETURN_AMOUNT", typeof(decimal));
			dt.Columns.Add("STOCK_AMOUNT", typeof(decimal));
			dt.Columns.Add("GOODS_PLACE", typeof(string));
			dt.Columns.Add("GOOD_DESTINATION", typeof(string));
			dt.Columns.Add("IN_ENTRY_ID", typeof(string));
			dt.Columns.Add("RELATED_LIST_NO", typeof(string));
			dt.Columns.Add("EXTEND_NUMBER1", typeof(decimal));
			dt.Columns.Add("EXTEND_FIELD1", typeof(string));
			dt.Columns.Add("EXTEND_FIELD2", typeof(string));
			dt.Columns.Add("EXTEND_FIELD3", typeof(string));
			dt.Columns.Add("EXTEND_FIELD4", typeof(string));
			dt.Columns.Add("EXTEND_FIELD5", typeof(string));
			dt.Columns.Add("EXTEND_FIELD6", typeof(string));
			dt.Columns.Add("EXTEND_FIELD7", typeof(string));
			dt.Columns.Add("EXTEND_FIELD8", typeof(string));
			dt.Columns.Add("INVOICE_NO", typeof(string));
			dt.Columns.Add("DESTINATION", typeof(string));
			dt.Columns.Add("NOTE_NUM", typeof(decimal));
			// A row is addressed by Find(new object[]{ "L1", 2m }). EMS_LIST_NO is absent from
			// this list layout, so the key cannot tell apart equal LIST_NO values that come from
			// different EMS_LIST_NO heads.
			dt.PrimaryKey=new DataColumn[]{dt.Columns["LIST_NO"], dt.Columns["LIST_G_NO"]};
			return dt;
		}
		#endregion

		#region GetDEC_BJBILL_STATUSSchema
		/// <summary>
		/// Returns a 33-column DEC_BJBILL_STATUS table keyed on LIST_NO. SEND_FLAG is decimal,
		/// while it is a string in DEC_BJBILL_HEAD.
		/// </summary>
		public static DataTable GetDEC_BJBILL_STATUSSchema()
		{
			DataTable dt = new DataTable("DEC_BJBILL_STATUS");
			dt.Columns.Add("EMS_NO", typeof(string));
			dt.Columns.Add("LIST_NO", typeof(string));
			dt.Columns.Add("STATUS", typeof(string));
			dt.Columns.Add("MOD_NUM", typeof(decimal));
			dt.Columns.Add("MASTER_CUSTOMS", typeof(string));
			dt.Columns.Add("SEND_FLAG", typeof(decimal));
			dt.Columns.Add("I_E_FLAG", typeof(string));
			dt.Columns.Add("INPUT_DATE", typeof(DateTime));
			dt.Columns.Add("ITEMS_NO", typeof(decimal));
			dt.Columns.Add("AGENT_CODE", typeof(string));
			dt.Columns.Add("COP_CODE", typeof(string));
			dt.Columns.Add("TYPIST_NO", typeof(string));
			dt.Columns.Add("UP_DATE", typeof(DateTime));
			dt.Columns.Add("LIST_DECLARE_DATE", typeof(DateTime));
			dt.Columns.Add("TRADE_CODE", typeof(string));
			dt.Columns.Add("TEMP_SEQ_NO", typeof(string));
			dt.Columns.Add("OWNER_CODE", typeof(string));
			dt.Columns.Add("OWNER_NAME", typeof(string));
			dt.Columns.Add("BILL_NO", typeof(string));
			dt.Columns.Add("SUBBILL_NO", typeof(string));
			dt.Columns.Add("INVOICE_NO", typeof(string));
			dt.Columns.Add("EMS_LIST_NO", typeof(string));
			dt.Columns.Add("RET_EXPLAIN", typeof(string));
			dt.Columns.Add("EXTEND_FIELD1", typeof(string));
			dt.Columns.Add("EXTEND_FIELD2", typeof(string));
			dt.Columns.Add("EXTEND_FIELD3", typeof(string));
			dt.Columns.Add("EXTEND_FIELD4", typeof(string));
			dt.Columns.Add("EXTEND_FIELD5", typeof(string));
			dt.Columns.Add("EXTEND_FIELD6", typeof(string));
			dt.Columns.Add("EXTEND_FIELD7", typeof(string));
			dt.Columns.Add("EXTEND_FIELD8", typeof(string));
			dt.Columns.Add("TRAF_MODE", typeof(string));
			// RET_CONTENT is the last column at ordinal 32. DEC_BJORIBILL_STATUS has no such
			// column and ends at TRAF_MODE, so code shared between the two must not assume it
			// exists.
			dt.Columns.Add("RET_CONTENT", typeof(string));


			// Only LIST_NO is keyed, so there is one status row per list regardless of EMS_NO or
			// EMS_LIST_NO.
			dt.PrimaryKey=new DataColumn[]{dt.Columns["LIST_NO"]};
			return dt;
		}
		#endregion

		#region GetDEC_BJBILL_SIGNSchema
		/// <summary>
		/// Returns an 18-column DEC_BJBILL_SIGN table keyed on LIST_NO. It includes IC_OWNER_CODE
		/// at ordinal 3, which shifts every later ordinal by one compared with DEC_BILL_SIGN.
		/// </summary>
		public static DataTable GetDEC_BJBILL_SIGNSchema()
		{
			DataTable dt = new DataTable("DEC_BJBILL_SIGN");
			dt.Columns.Add("EMS_NO", typeof(string));
			dt.Columns.Add("LIST_NO", typeof(string));
			dt.Columns.Add("OPER_TYPE", typeof(string));
			dt.Columns.Add("IC_OWNER_CODE", typeof(string));
			dt.Columns.Add("ICCARD_ID", typeof(string));
			dt.Columns.Add("SIGN_DATE", typeof(DateTime));
			dt.Columns.Add("SIGN", typeof(string));
			dt.Columns.Add("NOTE", typeof(string));
			dt.Columns.Add("ICCARD_NAME", typeof(string));
			dt.Columns.Add("ICCARD_UNIT_CODE", typeof(string));
			dt.Columns.Add("ICCARD_UNIT_NAME", typeof(string));
			dt.Columns.Add("MESS_ID", typeof(string));
			dt.Columns.Add("MOD_NUM", typeof(decimal));
			dt.Columns.Add("DOMAIN_ID", typeof(string));
			dt.Columns.Add("CERT_SEQ_NO", typeof(string));
			dt.Columns.Add("C_SIGN", typeof(string));
			dt.Columns.Add("C_CERT_SEQ_NO", typeof(string));
			dt.Columns.Add("EXTEND_FIELD", typeof(string));
			// With the single LIST_NO key, only one signature row can exist per list in this
			// table.
			dt.PrimaryKey=new DataColumn[]{dt.Columns["LIST_NO"]};
			return dt;
		}
		#endregion

        #region GetDEC_BJORIBILL_HEADSchema
        /// <summary>
        /// Returns DEC_BJORIBILL_HEAD, which has the same 63 columns in the same order and the same
        /// LIST_NO key as DEC_BJBILL_HEAD. A column added to either head has to be added to the
        /// other to keep them aligned.
        /// </summary>
        public static DataTable GetDEC_BJORIBILL_HEADSchema()
        {
            DataTable dt = new DataTable("DEC_BJORIBILL_HEAD");
            dt.Columns.Add("EMS_NO", typeof(string));
            dt.Columns.Add("EMS_LIST_NO", typeof(string));
            dt.Columns.Add("LIST_NO", typeof(string));
            dt.Columns.Add("LIST_TYPE", typeof(string));
            dt.Columns.Add("TRADE_CO", typeof(string));
            dt.Columns.Add("TRADE_NAME", typeof(string));
            dt.Columns.Add("AGENT_CODE", typeof(string));
            dt.Columns.Add("AGENT_NAME", typeof(string));
            dt.Columns.Add("ITEMS_NO", typeof(decimal));
            dt.Columns.Add("LIST_DECLARE_DATE", typeof(DateTime));
            dt.Columns.Add("ENT_DECLARE_DATE", typeof(DateTime));
            dt.Columns.Add("ENT_NO", typeof(string));
            dt.Columns.Add("DEJOU_DATE", typeof(DateTime));
            dt.Columns.Add("DEDUC_DATE", typeof(DateTime));
            dt.Columns.Add("ID_CARD", typeof(string));
            dt.Columns.Add("ID_CARD_PWD", typeof(string));
            dt.Columns.Add("INPUT_DATE", typeof(DateTime));
            dt.Columns.Add("INPUT_ER", typeof(string));
            dt.Columns.Add("I_E_PORT", typeof(string));
            dt.Columns.Add("MASTER_CUSTOMS", typeof(string));
            dt.Columns.Add("DECLARE_MARK", typeof(string));
            dt.Columns.Add("EXE_MARK", typeof(string));
            dt.Columns.Add("I_E_MARK", typeof(string));
            dt.Columns.Add("G_MARK", typeof(string));
            dt.Columns.Add("TRAF_MODE", typeof(string));
            dt.Columns.Add("TRADE_MODE", typeof(string));
            dt.Columns.Add("DEJOU_MARK", typeof(string));
            dt.Columns.Add("PROCESS_MARK", typeof(string));
            dt.Columns.Add("NOTE_AMOUNT", typeof(decimal));
            dt.Columns.Add("NOTE_QTY", typeof(decimal));
            dt.Columns.Add("NOTE_MARK", typeof(string));
            dt.Columns.Add("MODIFY_MARK", typeof(string));
            dt.Columns.Add("NOTE", typeof(string));
            dt.Columns.Add("STATE", typeof(string));
            dt.Columns.Add("SEND_FLAG", typeof(string));
            dt.Columns.Add("INPUTE_CODE", typeof(string));
            dt.Columns.Add("INPUT_NAME", typeof(string));
            dt.Columns.Add("SUBLIST_NO", typeof(string));
            dt.Columns.Add("WAREHOUSE_INOUT_MODE", typeof(string));
            dt.Columns.Add("TRANS_MODE", typeof(string));
            dt.Columns.Add("OWNER_CODE", typeof(string));
            dt.Columns.Add("OWNER_NAME", typeof(string));
            dt.Columns.Add("BILL_NO", typeof(string));
            dt.Columns.Add("SUBBILL_NO", typeof(string));
            dt.Columns.Add("INVOICE_NO", typeof(string));
            dt.Columns.Add("INOUT_WAREHOUSE_DATETIME", typeof(DateTime));
            dt.Columns.Add("DATE_LIMIT", typeof(DateTime));
            dt.Columns.Add("USER_FIELD", typeof(string));
            dt.Columns.Add("USER_NOTE", typeof(string));
            dt.Columns.Add("GOODS_PROVIDER", typeof(string));
            dt.Columns.Add("ORDER_NO", typeof(string));
            dt.Columns.Add("IFURGENT", typeof(string));
            dt.Columns.Add("EXTEND_NUMBER1", typeof(decimal));
            dt.Columns.Add("EXTEND_FIELD1", typeof(string));
            dt.Columns.Add("EXTEND_FIELD2", typeof(string));
            dt.Columns.Add("EXTEND_FIELD3", typeof(string));
            dt.Columns.Add("EXTEND_FIELD4", typeof(string));
            dt.Columns.Add("EXTEND_FIELD5", typeof(string));
            dt.Columns.Add("EXTEND_FIELD6", typeof(string));
            dt.Columns.Add("EXTEND_FIELD7", typeof(string));
            dt.Columns.Add("EXTEND_FIELD8", typeof(string));
            // A LIST_NO that repeats within this table throws ConstraintException, the same as in
            // DEC_BJBILL_HEAD.
            dt.PrimaryKey = new DataColumn[] { dt.Columns["LIST_NO"] };

            return dt;
        }
        #endregion

        #region GetDEC_BJORIBILL_LISTSchema
        /// <summary>
        /// Returns a 56-column DEC_BJORIBILL_LIST table. It matches DEC_BJBILL_LIST except that
        /// CLEAR_QTY and OWE_QTY are inserted before INVOICE_NO.
        /// </summary>
        public static DataTable GetDEC_BJORIBILL_LISTSchema()
        {
            DataTable dt = new DataTable("DEC_BJORIBILL_LIST");
            dt.Columns.Add("EMS_NO", typeof(string));
            dt.Columns.Add("LIST_NO", typeof(string));
            dt.Columns.Add("LIST_G_NO", typeof(decimal));
            dt.Columns.Add("EM_G_NO", typeof(decimal));
            dt.Columns.Add("EXG_VERSION", typeof(decimal));
            dt.Columns.Add("COP_G_NO", typeof(string));
            dt.Columns.Add("ENT_G_NO", typeof(decimal));
            dt.Columns.Add("CODE_T", typeof(string));
            dt.Columns.Add("CODE_S", typeof(string));
            dt.Columns.Add("CLASS_MARK", typeof(string));
            dt.Columns.Add("G_NAME", typeof(string));
            dt.Columns.Add("G_MODEL", typeof(string));
            dt.Columns.Add("UNIT", typeof(string));
            dt.Columns.Add("UNIT_1", typeof(string));
            dt.Columns.Add("UNIT_2", typeof(string));
            dt.Columns.Add("COUNTRY_CODE", typeof(string));
            dt.Columns.Add("DEC_PRICE", typeof(decimal));
            dt.Columns.Add("USD_PRICE", typeof(decimal));
            dt.Columns.Add("EXCHANGE_RATE", typeof(decimal));
            dt.Columns.Add("DEC_TOTAL", typeof(decimal));
            dt.Columns.Add("CURR", typeof(string));
            dt.Columns.Add("FACTOR_1", typeof(decimal));
            dt.Columns.Add("FACTOR_2", typeof(decimal));
            dt.Columns.Add("FACTOR_WT", typeof(decimal));
            dt.Columns.Add("FACTOR_RATE", typeof(decimal));
            dt.Columns.Add("QTY", typeof(decimal));
            dt.Columns.Add("GROSS_WT", typeof(decimal));
            dt.Columns.Add("WET_WT", typeof(decimal));
            dt.Columns.Add("USE_TYPE", typeof(string));
            dt.Columns.Add("DUTY_MODE", typeof(string));
            dt.Columns.Add("NOTE_1", typeof(string));
            dt.Columns.Add("NOTE_2", typeof(string));
            dt.Columns.Add("NOTE", typeof(string));
            dt.Columns.Add("MODIFY_MARK", typeof(string));
            dt.Columns.Add("G_ENG_NAME", typeof(string));
            dt.Columns.Add("CONTAINER_NO", typeof(string));
            dt.Columns.Add("DUE_RETURN_AMOUNT", typeof(decimal));
            dt.Columns.Add("STOCK_AMOUNT", typeof(decimal));
            dt.Columns.Add("GOODS_PLACE", typeof(string));
            dt.Columns.Add("GOOD_DESTINATION", typeof(string));
            dt.Columns.Add("IN_ENTRY_ID", typeof(string));
            dt.Columns.Add("RELATED_LIST_NO", typeof(string));
            dt.Columns.Add("EXTEND_NUMBER1", typeof(decimal));
            dt.Columns.Add("EXTEND_FIELD1", typeof(string));
            dt.Columns.Add("EXTEND_FIELD2", typeof(string));
            dt.Columns.Add("EXTEND_FIELD3", typeof(string));
            dt.Columns.Add("EXTEND_FIELD4", typeof(string));
            dt.Columns.Add("EXTEND_FIELD5", typeof(string));
            dt.Columns.Add("EXTEND_FIELD6", typeof(string));
            dt.Columns.Add("EXTEND_FIELD7", typeof(string));
            dt.Columns.Add("EXTEND_FIELD8", typeof(string));
            // Because of these two insertions, INVOICE_NO, DESTINATION and NOTE_NUM sit at
            // ordinals 53, 54 and 55 here, against 51, 52 and 53 in DEC_BJBILL_LIST. Index-based
            // copying between the two tables puts values in the wrong columns.
            dt.Columns.Add("CLEAR_QTY", typeof(decimal));
            dt.Columns.Add("OWE_QTY", typeof(decimal));

            dt.Columns.Add("INVOICE_NO", typeof(string));
            dt.Columns.Add("DESTINATION", typeof(string));
            dt.Columns.Add("NOTE_NUM", typeof(decimal));
            
            // Same (LIST_NO, LIST_G_NO) key as DEC_BJBILL_LIST, so Find values are passed in the
            // same order for both tables.
            dt.PrimaryKey = new DataColumn[] { dt.Columns["LIST_NO"], dt.Columns["LIST_G_NO"] };
            return dt;
        }
        #endregion

        #region GetDEC_BJORIBILL_SIGNSchema
        /// <summary>
        /// Returns DEC_BJORIBILL_SIGN with the same 18 columns in the same order and the same
        /// LIST_NO key as DEC_BJBILL_SIGN; only the table name differs.
        /// </summary>
        public static DataTable GetDEC_BJORIBILL_SIGNSchema()
        {
            DataTable dt = new DataTable("DEC_BJORIBILL_SIGN");
            dt.Columns.Add("EMS_NO", typeof(string));
            dt.Columns.Add("LIST_NO", typeof(string));
            dt.Columns.Add("OPER_TYPE", typeof(string));
            dt.Columns.Add("IC_OWNER_CODE", typeof(string));
            dt.Columns.Add("ICCARD_ID", typeof(string));
            dt.Columns.Add("SIGN_DATE", typeof(DateTime));
            dt.Columns.Add("SIGN", typeof(string));
            dt.Columns.Add("NOTE", typeof(string));
            dt.Columns.Add("ICCARD_NAME", typeof(string));
            dt.Columns.Add("ICCARD_UNIT_CODE", typeof(string));
            dt.Columns.Add("ICCARD_UNIT_NAME", typeof(string));
            dt.Columns.Add("MESS_ID", typeof(string));
            dt.Columns.Add("MOD_NUM", typeof(decimal));
            dt.Columns.Add("DOMAIN_ID", typeof(string));
            dt.Columns.Add("CERT_SEQ_NO", typeof(string));
            dt.Columns.Add("C_SIGN", typeof(string));
            dt.Columns.Add("C_CERT_SEQ_NO", typeof(string));
            dt.Columns.Add("EXTEND_FIELD", typeof(string));
            dt.PrimaryKey = new DataColumn[] { dt.Columns["LIST_NO"] };
            return dt;
        }
        #endregion

        #region GetDEC_BJORIBILL_STATUSSchema
        /// <summary>
        /// Returns a 32-column DEC_BJORIBILL_STATUS table keyed on LIST_NO. Its columns equal those
        /// of DEC_BJBILL_STATUS without the trailing RET_CONTENT.
        /// </summary>
        public static DataTable GetDEC_BJORIBILL_STATUSSchema()
        {
            DataTable dt = new DataTable("DEC_BJORIBILL_STATUS");
            dt.Columns.Add("EMS_NO", typeof(string));
            dt.Columns.Add("LIST_NO", typeof(string));
            dt.Columns.Add("STATUS", typeof(string));
            dt.Columns.Add("MOD_NUM", typeof(decimal));
            dt.Columns.Add("MASTER_CUSTOMS", typeof(string));
            dt.Columns.Add("SEND_FLAG", typeof(decimal));
            dt.Columns.Add("I_E_FLAG", typeof(string));
            dt.Columns.Add("INPUT_DATE", typeof(DateTime));
            dt.Columns.Add("ITEMS_NO", typeof(decimal));
            dt.Columns.Add("AGENT_CODE", typeof(string));
            dt.Columns.Add("COP_CODE", typeof(string));
            dt.Columns.Add("TYPIST_NO", typeof(string));
            dt.Columns.Add("UP_DATE", typeof(DateTime));
            dt.Columns.Add("LIST_DECLARE_DATE", typeof(DateTime));
            dt.Columns.Add("TRADE_CODE", typeof(string));
            dt.Columns.Add("TEMP_SEQ_NO", typeof(string));
            dt.Columns.Add("OWNER_CODE", typeof(string));
            dt.Columns.Add("OWNER_NAME", typeof(string));
            dt.Columns.Add("BILL_NO", typeof(string));
            dt.Columns.Add("SUBBILL_NO", typeof(string));
            dt.Columns.Add("INVOICE_NO", typeof(string));
            dt.Columns.Add("EMS_LIST_NO", typeof(string));
            dt.Columns.Add("RET_EXPLAIN", typeof(string));
            dt.Columns.Add("EXTEND_FIELD1", typeof(string));
            dt.Columns.Add("EXTEND_FIELD2", typeof(string));
            dt.Columns.Add("EXTEND_FIELD3", typeof(string));
            dt.Columns.Add("EXTEND_FIELD4", typeof(string));
            dt.Columns.Add("EXTEND_FIELD5", typeof(string));
            dt.Columns.Add("EXTEND_FIELD6", typeof(string));
            dt.Columns.Add("EXTEND_FIELD7", typeof(string));
            dt.Columns.Add("EXTEND_FIELD8", typeof(string));
            dt.Columns.Add("TRAF_MODE", typeof(string));
            // One status row per LIST_NO. SEND_FLAG at ordinal 5 is decimal, matching
            // DEC_BJBILL_STATUS.
            dt.PrimaryKey = new DataColumn[] { dt.Columns["LIST_NO"] };
            return dt;
        }
        #endregion

        #region GetDEC_MODTRNBILL_STATUSSchema
        /// <summary>
        /// Returns a 24-column DEC_MODTRNBILL_STATUS table keyed on SEQ_NO. It combines SEQ_NO and
        /// ENTRY_ID with TRANS_NO, ship and voyage columns, plus a decimal DOWNLOAD_NUM.
        /// </summary>
        public static DataTable GetDEC_MODTRNBILL_STATUSSchema()
        {
            DataTable dt = new DataTable("DEC_MODTRNBILL_STATUS");
            dt.Columns.Add("SEQ_NO", typeof(string));
            dt.Columns.Add("ENTRY_ID", typeof(string));
            dt.Columns.Add("TRANS_NO", typeof(string));
            dt.Columns.Add("STATUS", typeof(string));
            dt.Columns.Add("DOWNLOAD_NUM", typeof(decimal));
            dt.Columns.Add("MOD_NUM", typeof(decimal));
            dt.Columns.Add("I_E_PORT", typeof(string));
            dt.Columns.Add("SEND_FLAG", typeof(decimal));
            dt.Columns.Add("I_E_FLAG", typeof(string));
            dt.Columns.Add("NOTICE_DATE", typeof(DateTime));
            dt.Columns.Add("RET_EXPLAIN", typeof(string));
            dt.Columns.Add("AGENT_CODE", typeof(string));
            dt.Columns.Add("AGENT_NAME", typeof(string));
            dt.Columns.Add("COP_CODE", typeof(string));
            dt.Columns.Add("TYPIST_NO", typeof(string));
            dt.Columns.Add("I_E_DATE", typeof(DateTime));
            dt.Columns.Add("SHIP_ID", typeof(string));
            dt.Columns.Add("SHIP_NAME_EN", typeof(string));
            dt.Columns.Add("VOYAGE_NO", typeof(string));
            dt.Columns.Add("BILL_NO", typeof(string));
            dt.Columns.Add("UP_DATE", typeof(DateTime));
            dt.Columns.Add("TRADE_CODE", typeof(string));
            dt.Columns.Add("TRADE_NAME", typeof(string));
            dt.Columns.Add("EXTEND_FIELD", typeof(string));

            // Rows are unique by SEQ_NO alone, so one TRANS_NO can appear under several SEQ_NO
            // values, but a SEQ_NO cannot appear twice.
            dt.PrimaryKey = new DataColumn[] { dt.Columns["SEQ_NO"] };
            return dt;

        }
        #endregion
		
        #region GetDEC_BJSUBBILL_HEADSchema


		/// <summary>
		/// Returns a 54-column DEC_BJSUBBILL_HEAD table whose column order differs from the other
		/// heads. EXTEND_FIELD2 to EXTEND_FIELD8 take ordinals 0 to 6, EMS_NO is at 13, and
		/// EXTEND_FIELD1 comes last at 53.
		/// </summary>
		public static DataTable GetDEC_BJSUBBILL_HEADSchema()
        {
            DataTable dt = new DataTable("DEC_BJSUBBILL_HEAD");
			// Because these columns come first, reading cells by ordinal with the layout of
			// DEC_BJBILL_HEAD returns the wrong fields. Access by column name is not affected by
			// this order.
			dt.Columns.Add("EXTEND_FIELD2", typeof(string));
			dt.Columns.Add("EXTEND_FIELD3", typeof(string));
			dt.Columns.Add("EXTEND_FIELD4", typeof(string));
			dt.Columns.Add("EXTEND_FIELD5", typeof(string));
			dt.Columns.Add("EXTEND_FIELD6", typeof(string));
			dt.Columns.Add("EXTEND_FIELD7", typeof(string));
			dt.Columns.Add("EXTEND_FIELD8", typeof(string));

			dt.Columns.Add("WAREHOUSE_INOUT_MODE", typeof(string));
            dt.Columns.Add("BILL_NO", typeof(string));
            dt.Columns.Add("SUBBILL_NO", typeof(string));
            dt.Columns.Add("INVOICE_NO", typeof(string));
            dt.Columns.Add("ORDER_NO", typeof(string));      
            dt.Columns.Add("TRANS_MODE", typeof(string));
    
           
        
            dt.Columns.Add("EMS_NO", typeof(string));
            dt.Columns.Add("EMS_LIST_NO", typeof(string));
            dt.Columns.Add("LIST_NO", typeof(string));
            dt.Columns.Add("LIST_TYPE", typeof(string));
            dt.Columns.Add("TRADE_CO", typeof(string));
            dt.Columns.Add("TRADE_NAME", typeof(string));
            dt.Columns.Add("AGENT_CODE", typeof(string));
            dt.Columns.Add("AGENT_NAME", typeof(string));
            dt.Columns.Add("ITEMS_NO", typeof(decimal));
            dt.Columns.Add("LIST_DECLARE_DATE", typeof(DateTime));
            dt.Columns.Add("ENT_DECLARE_DATE", typeof(DateTime));
            dt.Columns.Add("ENT_NO", typeof(string));
            dt.Columns.Add("DEJOU_DATE", typeof(DateTime));
            dt.Columns.Add("DEDUC_DATE", typeof(DateTime));
            dt.Columns.Add("ID_CARD", typeof(string));
            dt.Columns.Add("ID_CARD_PWD", typeof(string));
            dt.Columns.Add("INPUT_DATE", typeof(DateTime));
            dt.Columns.Add("INPUT_ER", typeof(string));
            dt.Columns.Add("I_E_PORT", typeof(string));
            dt.Columns.Add("MASTER_CUSTOMS", typeof(string));
            dt.Columns.Add("DECLARE_MARK", typeof(string));
            dt.Columns.Add("EXE_MARK", typeof(string));
            dt.Columns.Add("I_E_MARK", typeof(string));
            dt.Columns.Add("G_MARK", typeof(string));
            dt.Columns.Add("TRAF_MODE", typeof(string));
            dt.Columns.Add("TRADE_MODE", typeof(string));
            dt.Columns.Add("DEJOU_MARK", typeof(string));
            dt.Columns.Add("PROCESS_MARK", typeof(string));
            dt.Columns.Add("NOTE_AMOUNT", typeof(decimal));
            dt.Columns.Add("NOTE_QTY", typeof(decimal));
            dt.Columns.Add("NOTE_MARK", typeof(string));
            dt.Columns.Add("MODIFY_MARK", typeof(string));
            dt.Columns.Add("NOTE", typeof(string));
            dt.Columns.Add("STATE", typeof(string));
            dt.Columns.Add("SEND_FLAG", typeof(string));
            // The column here is INPUT_CODE, while the other bill heads use INPUTE_CODE. Copying
            // by name between those heads and this one leaves the value behind.
            dt.Columns.Add("INPUT_CODE", typeof(string));
            dt.Columns.Add("INPUT_NAME", typeof(string));
            dt.Columns.Add("OWNER_CODE", typeof(string));
            dt.Columns.Add("OWNER_NAME", typeof(string));
			
			
			
            dt.Columns.Add("PRE_LIST_NO", typeof(string));    // 预录单编号
			dt.Columns.Add("EXTEND_FIELD1", typeof(string));  //扩展字段1--公司内部使用

            // The key pairs EMS_LIST_NO with LIST_NO, so ("E1","L1") and ("E2","L1") can coexist,
            // unlike the LIST_NO-only key of DEC_BJBILL_HEAD. Find takes EMS_LIST_NO first.
            dt.PrimaryKey = new DataColumn[] { dt.Columns["EMS_LIST_NO"], dt.Columns["LIST_NO"] };
            return dt;
        }
        #endregion

        #region GetDEC_BJSUBBILL_LISTSchema
        /// <summary>
        /// Returns a 45-column DEC_BJSUBBILL_LIST table. EXTEND_FIELD6 to EXTEND_FIELD8 take
        /// ordinals 0 to 2, EMS_NO is at 3, and EXTEND_FIELD1 to EXTEND_FIELD5 are at 40 to 44.
        /// </summary>
        public static DataTable GetDEC_BJSUBBILL_LISTSchema()
        {
            DataTable dt = new DataTable("DEC_BJSUBBILL_LIST");
			// Placing these three columns first shifts every later ordinal by three. LIST_G_NO is
			// at 6 here, against 2 in DEC_BJBILL_LIST.
			dt.Columns.Add("EXTEND_FIELD6", typeof(string));
			dt.Columns.Add("EXTEND_FIELD7", typeof(string));
			dt.Columns.Add("EXTEND_FIELD8", typeof(string));	
			dt.Columns.Add("EMS_NO", typeof(string));
			dt.Columns.Add("EMS_LIST_NO", typeof(string));
			dt.Columns.Add("LIST_NO", typeof(string));
			dt.Columns.Add("LIST_G_NO", typeof(decimal));
			dt.Columns.Add("EM_G_NO", typeof(decimal));
			dt.Columns.Add("EXG_VERSION", typeof(decimal));
			dt.Columns.Add("COP_G_NO", typeof(string));
			dt.Columns.Add("ENT_G_NO", typeof(decimal));
			dt.Columns.Add("CODE_T", typeof(string));
			dt.Columns.Add("CODE_S", typeof(string));
			dt.Columns.Add("CLASS_MARK", typeof(string));
			dt.Columns.Add("G_NAME", typeof(string));
			dt.Columns.Add("G_MODEL", typeof(string));
			dt.Columns.Add("UNIT", typeof(string));
			dt.Columns.Add("UNIT_1", typeof(string));
			dt.Columns.Add("UNIT_2", typeof(string));
			dt.Columns.Add("COUNTRY_CODE", typeof(string));
			dt.Columns.Add("DEC_PRICE", typeof(decimal));
			dt.Columns.Add("USD_PRICE", typeof(decimal));
			dt.Columns.Add("EXCHANGE_RATE", typeof(decimal));
			dt.Columns.Add("DEC_TOTAL", typeof(decimal));
			dt.Columns.Add("CURR", typeof(string));
			dt.Columns.Add("FACTOR_1", typeof(decimal));
			dt.Columns.Add("FACTOR_2", typeof(decimal));
			dt.Columns.Add("FACTOR_WT", typeof(decimal));
			dt.Columns.Add("FACTOR_RATE", typeof(decimal));
			dt.Columns.Add("QTY", typeof(decimal));
			dt.Columns.Add("GROSS_WT", typeof(decimal));
			dt.Columns.Add("WET_WT", typeof(decimal));
			dt.Columns.Add("USE_TYPE", typeof(string));
			dt.Columns.Add("DUTY_MODE", typeof(string));
			dt.Columns.Add("NOTE_1", typeof(string));
			dt.Columns.Add("NOTE_2", typeof(string));
			dt.Columns.Add("NOTE", typeof(string));
			dt.Columns.Add("MODIFY_MARK", typeof(string));
			dt.Columns.Add("G_ENG_NAME", typeof(string));
			dt.Columns.Add("CONTAINER_NO", typeof(string));
			dt.Columns.Add("EXTEND_FIELD1", typeof(string));
			dt.Columns.Add("EXTEND_FIELD2", typeof(string));
			dt.Columns.Add("EXTEND_FIELD3", typeof(string));
			dt.Columns.Add("EXTEND_FIELD4", typeof(string));
			dt.Columns.Add("EXTEND_FIELD5", typeof(string));
			

            
			// The three-part key is EMS_LIST_NO, LIST_NO and LIST_G_NO, so Find needs new
			// object[]{ "E1", "L1", 1m }. All three columns become non-null.
			dt.PrimaryKey = new DataColumn[] { dt.Columns["EMS_LIST_NO"],dt.Columns["LIST_NO"],dt.Columns["LIST_G_NO"]};
			return dt;
        }
        #endregion


			#region GetDEC_MESS_STATUSSchema
		    /// <summary>
		    /// Returns a table with the same DEC_MESS_STATUS name, the same 25 columns in the same
		    /// order and the same SEQ_NO key as GetDecMessStatusSchema. Adding results of both
		    /// factories to one DataSet throws DuplicateNameException.
		    /// </summary>
		    public static DataTable GetDEC_MESS_STATUSSchema()
		    {
			    DataTable dt = new DataTable("DEC_MESS_STATUS");
			    dt.Columns.Add("SEQ_NO", typeof(string));
			    dt.Columns.Add("ENTRY_ID", typeof(string));
			    dt.Columns.Add("STATUS", typeof(string));
			    dt.Columns.Add("MOD_NUM", typeof(decimal));
			    dt.Columns.Add("CUSTOMS_CODE", typeof(string));
			    dt.Columns.Add("SEND_FLAG", typeof(decimal));
			    dt.Columns.Add("I_E_FLAG", typeof(string));
			    dt.Columns.Add("DECL_TRN_REL", typeof(string));
			    dt.Columns.Add("TRN_PRE_ID", typeof(string));
			    dt.Columns.Add("NOTICE_DATE", typeof(DateTime));
			    dt.Columns.Add("RET_EXPLAIN", typeof(string));
			    dt.Columns.Add("AGENT_CODE", typeof(string));
			    dt.Columns.Add("AGENT_NAME", typeof(string));
			    dt.Columns.Add("COP_CODE", typeof(string));
			    dt.Columns.Add("TYPIST_NO", typeof(string));
			    dt.Columns.Add("I_E_DATE", typeof(DateTime));
			    dt.Columns.Add("TRADE_MODE", typeof(string));
			    dt.Columns.Add("ITEMS_NUM", typeof(decimal));
			    dt.Columns.Add("TRAF_NAME", typeof(string));
			    dt.Columns.Add("BILL_NO", typeof(string));
			    dt.Columns.Add("UP_DATE", typeof(DateTime));
			    dt.Columns.Add("TRADE_CODE", typeof(string));
			    dt.Columns.Add("TRADE_NAME", typeof(string));
			    dt.Columns.Add("TEMP_SEQ_NO", typeof(string));
			    dt.Columns.Add("EXTEND_FIELD", typeof(string));
			    // One row per SEQ_NO, as in GetDecMessStatusSchema, so either table's rows can be
			    // merged into the other by key.
			    dt.PrimaryKey = new DataColumn[] { dt.Columns["SEQ_NO"] };

			    return dt;
		    }


		    #endregion

		#endregion
	}
}
