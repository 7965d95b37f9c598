-- Stands in for the Oracle SQL functions that the project's ODPAdapter writes into its SQL, for the
-- stand-in of Oracle's managed data provider (stubs/Oracle.ManagedDataAccess), which hands every command
-- on to PostgreSQL. Load it with the schema, as the owner of the database.

-- Unqualified names find these functions before PostgreSQL's own (TO_TIMESTAMP is one of those), in
-- this session and in every later one on this database.
DO $$ BEGIN EXECUTE format('ALTER DATABASE %I SET search_path = public, pg_catalog', current_database()); END $$;
SET search_path = public, pg_catalog;

-- TO_TIMESTAMP(text, format) as Oracle has it: a timestamp without time zone, with FF reading the
-- fractional seconds (PostgreSQL's own reads no digits for FF and so drops the milliseconds).
-- For example TO_TIMESTAMP('2021-03-05 14:07:09.123', 'YYYY-MM-DD HH24:MI:SS.FF') is 2021-03-05 14:07:09.123.
CREATE OR REPLACE FUNCTION public.to_timestamp(value text, format text) RETURNS timestamp
    LANGUAGE sql STABLE SET timezone = 'UTC'
    AS $$ SELECT pg_catalog.to_timestamp(value, regexp_replace(format, 'FF(?![1-9])', 'US', 'gi'))::timestamp $$;

-- TO_CLOB(text): Oracle's character large object is PostgreSQL text.
CREATE OR REPLACE FUNCTION public.to_clob(value text) RETURNS text
    LANGUAGE sql IMMUTABLE
    AS $$ SELECT value $$;

-- NUMTODSINTERVAL(n, unit) with unit DAY, HOUR, MINUTE or SECOND: n such units as an interval.
-- For example NUMTODSINTERVAL(3, 'HOUR') is 03:00:00.
CREATE OR REPLACE FUNCTION public.numtodsinterval(n numeric, unit text) RETURNS interval
    LANGUAGE sql IMMUTABLE
    AS $$ SELECT n * ('1 ' || unit)::interval $$;

-- PR_STOREDPROC.SP_GetConfig belongs to the project's schema, not here. ConfigManager.GetConfiguration
-- calls it as a stored procedure with a ref cursor output (cv_1); the stand-in runs
--   SELECT * FROM PR_STOREDPROC.SP_GetConfig(objectType, id, entryName, ignoreAllowOverride,
--       hasPreviousValue, previousConfigId, previousAllowOverride, previousObjectType, previousId)
-- with the inputs in that order and types text, text, text, integer, real, text, text, text, text
-- (objectType is the ObjectType name, e.g. WORKGROUP; id the object id as text; ignoreAllowOverride 1).
-- So the schema needs a schema pr_storedproc with a set-returning function sp_getconfig of those
-- arguments whose rows are the cursor's rows, with the columns the caller reads by name:
--   DateParam1 timestamp, DateParam2 timestamp, IntParam1 integer, IntParam2 integer,
--   StringParam1 text, StringParam2 text, TextParam1 text, AllowOverride integer (0/1),
--   RefObjectType text, RefObjectId integer, Lineage text
-- The procedure's scalar outputs contextId, contextType and lineage are not read on this path.
