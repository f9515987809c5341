-- Stands in for SQL Server's built-in behaviour: PostgreSQL support objects that the T-SQL translation (TSql.cs) relies on.
CREATE SCHEMA IF NOT EXISTS dbo;
-- Case-insensitive comparison of character columns, as SQL Server's default collation.
CREATE COLLATION IF NOT EXISTS public.ci (provider = icu, locale = 'und-u-ks-level2', deterministic = false);
-- bit columns take 1/0: integer converts to boolean implicitly.
UPDATE pg_cast SET castcontext = 'i' WHERE castsource = 'integer'::regtype AND casttarget = 'boolean'::regtype;
-- String concatenation with +; NULL gives NULL.
CREATE FUNCTION public.t_cat(text, text) RETURNS text LANGUAGE sql IMMUTABLE STRICT AS 'SELECT $1 || $2';
CREATE OPERATOR public.+ (LEFTARG = text, RIGHTARG = text, FUNCTION = public.t_cat);
-- String to datetime as SQL Server converts it: '' is 1900-01-01, a time alone is on 1900-01-01.
CREATE FUNCTION public.t_datetime(s text) RETURNS timestamp LANGUAGE sql STABLE STRICT AS $$
SELECT timestamp_in(textout(CASE WHEN btrim(s) = '' THEN '1900-01-01' WHEN s ~ '^\s*\d{1,2}:\d' THEN '1900-01-01 ' || s ELSE s END), 0, -1) $$;
CREATE CAST (text AS timestamp) WITH FUNCTION public.t_datetime(text) AS IMPLICIT;
-- CONVERT(varchar[(n)], x[, style]): date styles 0/100, 1, 103, 105, 110; other values as text; cut to n.
CREATE FUNCTION public.t_cvt(d timestamp, style int, len int) RETURNS text LANGUAGE sql STABLE AS $$
SELECT left(CASE style WHEN 1 THEN to_char(d, 'MM/DD/YY') WHEN 103 THEN to_char(d, 'DD/MM/YYYY')
  WHEN 105 THEN to_char(d, 'DD-MM-YYYY') WHEN 110 THEN to_char(d, 'MM-DD-YYYY')
  ELSE to_char(d, 'Mon ') || lpad(to_char(d, 'FMDD'), 2) || to_char(d, ' YYYY ') || lpad(to_char(d, 'FMHH12'), 2) || to_char(d, ':MIAM') END,
  coalesce(len, 2147483647)) $$;
CREATE FUNCTION public.t_cvt(s text, style int, len int) RETURNS text LANGUAGE sql IMMUTABLE AS 'SELECT left(s, coalesce(len, 2147483647))';
CREATE FUNCTION public.t_cvt(x anyelement, style int, len int) RETURNS text LANGUAGE sql STABLE AS 'SELECT left(CAST(x AS text), coalesce(len, 2147483647))';
-- ISNULL(x, y): the type of x; ISNULL(datetime, '') is 1900-01-01.
CREATE FUNCTION public.t_isnull(anycompatible, anycompatible) RETURNS anycompatible LANGUAGE sql IMMUTABLE AS 'SELECT coalesce($1, $2)';
CREATE FUNCTION public.t_isnull(text, text) RETURNS text LANGUAGE sql IMMUTABLE AS 'SELECT coalesce($1, $2)';
CREATE FUNCTION public.t_isnull(integer, integer) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT coalesce($1, $2)';
CREATE FUNCTION public.t_isnull(boolean, boolean) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT coalesce($1, $2)';
CREATE FUNCTION public.t_isnull(timestamp, text) RETURNS timestamp LANGUAGE sql STABLE AS 'SELECT coalesce($1, public.t_datetime($2))';
