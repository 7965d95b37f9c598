-- PR_STOREDPROC.SP_GetConfig: the configuration entry that applies to an object.
-- ConfigManager.GetConfiguration calls it as a stored procedure with a ref cursor; the stand-in of Oracle's
-- provider runs SELECT * FROM PR_STOREDPROC.SP_GetConfig(inputs in order) and hands the rows back as the cursor
-- (see stubs/Oracle.ManagedDataAccess/oracle_compat.sql). The caller reads at most one row, by column name.
--
-- An entry (T_Config) hangs on an object (RefObjectType, RefObjectId). The lookup walks the object's lineage,
-- nearest first, and takes the first entry of that name it meets:
--   REVIEW      -> its review type and that type's parents -> the review's workgroup
--   REVIEWTYPE  -> its parent review types -> its workgroup
--   SUBJECT     -> its user type (T_UserType whose Title is the subject's UserType) -> its home workgroup
--   USERTYPE    -> the root workgroup
--   WORKGROUP   -> its parent workgroups, up to the root workgroup 1, where the server-wide entries sit
--   SYSTEM      -> the root workgroup
-- USER is read as SUBJECT and REVIEW_TYPE as REVIEWTYPE, so both spellings of an object type find the same
-- entries. With ignoreAllowOverride 0, an entry higher up whose AllowOverride is 0 may not be overridden
-- below it: the highest such entry wins over nearer ones. hasPreviousValue other than 0 hands in the entry
-- (previousConfigId) an earlier lookup found; it is the answer when this lineage has none.
-- Lineage, in the row, lists the objects walked as TYPE:id, comma-separated, nearest first.
CREATE SCHEMA pr_storedproc;

-- The object type as the lookup compares it.
CREATE FUNCTION pr_storedproc.config_object_type(objectType text) RETURNS text
    LANGUAGE sql IMMUTABLE
    AS $$
    SELECT CASE replace(upper(objectType), '_', '')
               WHEN 'USER' THEN 'SUBJECT'
               ELSE replace(upper(objectType), '_', '')
           END
$$;

CREATE FUNCTION pr_storedproc.sp_getconfig(
    objectType text, id text, entryName text, ignoreAllowOverride integer,
    hasPreviousValue real, previousConfigId text, previousAllowOverride text,
    previousObjectType text, previousId text)
RETURNS TABLE (DateParam1 timestamp, DateParam2 timestamp, IntParam1 integer, IntParam2 integer,
               StringParam1 text, StringParam2 text, TextParam1 text, AllowOverride integer,
               RefObjectType text, RefObjectId integer, Lineage text)
LANGUAGE plpgsql STABLE
AS $$
DECLARE
    kind text := pr_storedproc.config_object_type(objectType);
    objId integer := id::integer;
    chainTypes text[] := '{}';
    chainIds integer[] := '{}';
    workgroupId integer;
    reviewTypeId integer;
    userTypeTitle text;
    found_level integer;
    found_id integer;
    steps integer;
BEGIN
    -- The object itself, then what it hangs under below the workgroups.
    IF kind = 'REVIEW' THEN
        chainTypes := array_append(chainTypes, 'REVIEW'); chainIds := chainIds || objId;
        SELECT r.ReviewTypeId, r.WorkgroupId INTO reviewTypeId, workgroupId FROM T_Review r WHERE r.ObjectId = objId;
    ELSIF kind = 'REVIEWTYPE' THEN
        reviewTypeId := objId;
        SELECT t.WorkgroupId INTO workgroupId FROM T_ReviewType t WHERE t.ObjectId = objId;
    ELSIF kind = 'SUBJECT' THEN
        chainTypes := array_append(chainTypes, 'SUBJECT'); chainIds := chainIds || objId;
        SELECT s.UserType, s.HomeWorkgroupId INTO userTypeTitle, workgroupId FROM T_Subject s WHERE s.ObjectId = objId;
        FOR found_id IN SELECT u.ObjectId FROM T_UserType u WHERE lower(u.Title) = lower(userTypeTitle) ORDER BY u.ObjectId LIMIT 1 LOOP
            chainTypes := array_append(chainTypes, 'USERTYPE'); chainIds := chainIds || found_id;
        END LOOP;
    ELSIF kind = 'USERTYPE' THEN
        chainTypes := array_append(chainTypes, 'USERTYPE'); chainIds := chainIds || objId;
        workgroupId := 1;
    ELSIF kind = 'WORKGROUP' THEN
        workgroupId := objId;
    ELSE
        workgroupId := 1;
    END IF;

    -- Review types up through their parents; steps bounds a loop in the data.
    steps := 0;
    WHILE reviewTypeId IS NOT NULL AND reviewTypeId > 0 AND steps < 100 LOOP
        chainTypes := array_append(chainTypes, 'REVIEWTYPE'); chainIds := chainIds || reviewTypeId;
        SELECT t.ParentReviewTypeId INTO reviewTypeId FROM T_ReviewType t WHERE t.ObjectId = reviewTypeId;
        IF NOT FOUND OR reviewTypeId = ANY (chainIds) THEN
            reviewTypeId := NULL;
        END IF;
        steps := steps + 1;
    END LOOP;

    -- Workgroups up through their parents to the root.
    IF workgroupId IS NULL OR workgroupId <= 0 THEN
        workgroupId := 1;
    END IF;
    steps := 0;
    WHILE workgroupId IS NOT NULL AND steps < 100 LOOP
        chainTypes := array_append(chainTypes, 'WORKGROUP'); chainIds := chainIds || workgroupId;
        EXIT WHEN workgroupId = 1;
        SELECT w.ParentWorkgroupId INTO workgroupId FROM T_Workgroup w WHERE w.ObjectId = workgroupId;
        IF NOT FOUND OR workgroupId IS NULL OR workgroupId <= 0 THEN
            workgroupId := 1;
        END IF;
        steps := steps + 1;
    END LOOP;

    Lineage := (SELECT string_agg(chainTypes[i] || ':' || chainIds[i], ',' ORDER BY i)
                FROM generate_subscripts(chainTypes, 1) i);

    -- The entries of this name along the lineage, each with its level (1 = the object itself).
    SELECT c.ObjectId INTO found_id
    FROM T_Config c
    JOIN generate_subscripts(chainTypes, 1) i
      ON pr_storedproc.config_object_type(c.RefObjectType) = chainTypes[i] AND c.RefObjectId = chainIds[i]
    WHERE lower(c.EntryName) = lower(sp_getconfig.entryName)
    ORDER BY CASE WHEN coalesce(ignoreAllowOverride, 1) = 0 AND coalesce(c.AllowOverride, 1) = 0 THEN 0 ELSE 1 END,
             CASE WHEN coalesce(ignoreAllowOverride, 1) = 0 AND coalesce(c.AllowOverride, 1) = 0 THEN -i ELSE i END,
             c.ObjectId
    LIMIT 1;

    IF found_id IS NULL AND coalesce(hasPreviousValue, 0) <> 0 AND previousConfigId IS NOT NULL THEN
        found_id := previousConfigId::integer;
    END IF;
    IF found_id IS NULL THEN
        RETURN;
    END IF;

    RETURN QUERY
    SELECT c.DateParam1, c.DateParam2, c.IntParam1, c.IntParam2, c.StringParam1, c.StringParam2, c.TextParam1,
           c.AllowOverride, c.RefObjectType, c.RefObjectId, Lineage
    FROM T_Config c WHERE c.ObjectId = found_id;
END
$$;
